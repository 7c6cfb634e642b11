using System;
using Ixvera.Proglibs.Ipc2;
using Ixvera.Proglibs.Dus;

namespace Ixvera.IFace.Auditi
{
	/// <summary>
	/// This class implements the proxy, that provides the interface to the client.
	/// It serializes the calls to the IAuditService and sends them via the connection
	/// handler's Send method. In case of return values or output parameters it
	/// decodes and returns them.
	/// </summary>
	class AuditServiceProxy : IAuditService, IProxy
	{
		#region Fields
		internal AuditServiceProxy(int stubId, ConnectionHandler connectionHandler, IInterfaceBrokers brokers)
		{
			this.StubId = stubId;
			this.mConnectionHandler = connectionHandler;
			this.mBrokers = brokers;
			// The module id is looked up once by module name and stamped into every request header
			// this proxy sends.
			this.mModuleId = this.mConnectionHandler.GetModuleId("auditi");
		}

		bool mDisposed = false;
		/// <summary>
		/// Starts at 1 for the reference that created the proxy and grows with
		/// IncreaseReferenceCount. ReleaseReferences sends the whole total at once, so two extra
		/// increments are released as 3.
		/// </summary>
		int mReferenceCount = 1;
		ConnectionHandler mConnectionHandler;
		readonly IInterfaceBrokers mBrokers;
		private byte mModuleId;

		public int StubId { get; }
		#endregion
		#region Methods
		/// <summary>
		/// Releases only if ReleaseReferences was never called. Any exception is swallowed, because
		/// an exception escaping a finalizer would end the process.
		/// </summary>
		~AuditServiceProxy()
		{
			try
			{
				if (!mDisposed)
				{
					ReleaseReferences();
				}
			}
			catch (Exception )
			{
			}
		}

		public void ReleaseReferences()
		{
			mDisposed = true; // We are either already disposed or will be now

			// When the connection is gone, nothing is sent and only the local proxy entry is
			// dropped.
			if (mConnectionHandler.IsConnected)
			{
				// 13 bytes is the 9-byte header (4 + 1 + 4) plus the 4-byte reference count.
				var send = mConnectionHandler.Allocate(13);

				IntMarshaller.Encode(send.Writer, StubId, mConnectionHandler);
				ByteMarshaller.Encode(send.Writer, mModuleId, mConnectionHandler);
				IntMarshaller.Encode(send.Writer, (int)FunctionID.AUDITSERVICE__REMOVE_REF, mConnectionHandler);
				IntMarshaller.Encode(send.Writer, mReferenceCount, mConnectionHandler);

				ByteStream receive = mConnectionHandler.Send(send, true);
				mConnectionHandler.Free(receive);
			}

			mConnectionHandler.RemoveProxy(StubId);
		}

		public void IncreaseReferenceCount()
		{
			lock (this)
			{
				mReferenceCount++;
			}
		}

		public ConnectionHandler GetConnectionHandler()
		{
			return mConnectionHandler;
		}

		public IServerSession RegisterClient(String name)
		{
			// 9 bytes for the header; the encoded size of the string is added so the buffer fits
			// the argument.
			int entrySize = 9;
			entrySize = entrySize + StringMarshaller.SizeOf(name);
			var send = mConnectionHandler.Allocate(entrySize);

			IntMarshaller.Encode(send.Writer, StubId, mConnectionHandler);
			ByteMarshaller.Encode(send.Writer, mModuleId, mConnectionHandler);
			IntMarshaller.Encode(send.Writer, (int)FunctionID.AUDITSERVICE_REGISTER_CLIENT, mConnectionHandler);
			Ixvera.Proglibs.Ipc2.StringMarshaller.Encode(send.Writer, name, mConnectionHandler);

			var receive = mConnectionHandler.Send(send, true);
			// A missing reply means the connection dropped, and there would be no return value to
			// decode.
			Dus.Assert(receive != null, "The connection was lost unexpectedly during method call but 'AuditService.RegisterClient' has a return value or out params!");
			var returnVal = ServerSessionMarshaller.Decode(receive.Reader, mConnectionHandler, mBrokers);
			mConnectionHandler.Free(receive);

			// Keeps the proxy reachable until the reply is decoded, so the finalizer cannot
			// release the server-side references while the call is in flight.
			GC.KeepAlive(this);
			return returnVal;
		}

		/// <summary>
		/// Same request shape as RegisterClient; only the function id and the reply marshaller
		/// differ.
		/// </summary>
		public ISettings GetSettingsServer(String name)
		{
			int entrySize = 9;
			entrySize = entrySize + StringMarshaller.SizeOf(name);
			var send = mConnectionHandler.Allocate(entrySize);

			IntMarshaller.Encode(send.Writer, StubId, mConnectionHandler);
			ByteMarshaller.Encode(send.Writer, mModuleId, mConnectionHandler);
			IntMarshaller.Encode(send.Writer, (int)FunctionID.AUDITSERVICE_GET_SETTINGS_SERVER, mConnectionHandler);
			Ixvera.Proglibs.Ipc2.StringMarshaller.Encode(send.Writer, name, mConnectionHandler);

			var receive = mConnectionHandler.Send(send, true);
			Dus.Assert(receive != null, "The connection was lost unexpectedly during method call but 'AuditService.GetSettingsServer' has a return value or out params!");
			var returnVal = SettingsMarshaller.Decode(receive.Reader, mConnectionHandler, mBrokers);
			mConnectionHandler.Free(receive);

			GC.KeepAlive(this);
			return returnVal;
		}
		#endregion
	}
}
