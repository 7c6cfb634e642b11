/*
 * Server-side dispatcher for one registered audit service. Receive reads the module byte and
 * function id, decodes the arguments, calls the wrapped instance and writes the result into a
 * newly allocated reply buffer. Interfaces in replies become stub ids through the marshallers.
 * Reference-removal requests from proxies are passed on to the connection handler.
 */
using System.Linq;
using Ixvera.Proglibs.Ipc2;
using Ixvera.Proglibs.Dus;

namespace Ixvera.IFace.Auditi
{
	/// <summary>
	/// This class implements the stub on the server side.
	/// It receives all client calls, unpacks the parameters and calls the real server implementation.
	/// </summary>
	class AuditServiceStub : IStub
	{
		#region Fields
		readonly byte mModuleId;
		#endregion
		#region Methods
		internal AuditServiceStub(object key, int id, ConnectionHandler ch, IInterfaceBrokers brokers, IAuditService instance)
		{
			mModuleId = ch.GetModuleId("auditi");
			Key = key;
			Id = id;
			mConnection = ch;
			mBrokers = brokers;
			Instance = instance;
		}

		int mReferenceCount = 1;
		readonly ConnectionHandler mConnection;
		readonly IInterfaceBrokers mBrokers;
		/// <summary>
		/// Sent in the connect reply; the connector asserts that it equals its own CLIENT_VERSION,
		/// so both must change together.
		/// </summary>
		private const string SERVER_VERSION = "10.1.0";

		internal IAuditService Instance { get; }

		public int Id { get; }

		public object Key { get; }

		public bool LogCall(int methodId)
		{
			return true;
		}

		public ByteStream Receive(ByteStream data, ConnectionHandler ch)
		{
			ByteStream returnVal = null;

			// The module byte is read only to move the reader on to the function id.
			ByteMarshaller.Decode(data.Reader, ch);
			int functionId = IntMarshaller.Decode(data.Reader, ch);
			FunctionID func = (FunctionID)functionId;

			switch (func)
			{
			// Connect to the server.
			case FunctionID.AUDITSERVICE__CONNECT:
			{
				int returnEntrySize = 0;
				returnEntrySize = returnEntrySize + AuditServiceMarshaller.SizeOf(Instance);
				returnEntrySize = returnEntrySize + StringMarshaller.SizeOf(SERVER_VERSION);
				returnVal = ch.Allocate(returnEntrySize);
				// The connect request carries no arguments, so it can be freed once the reply
				// buffer exists.
				ch.Free(data);
				 
				AuditServiceMarshaller.Encode(returnVal.Writer, Instance, ch, mBrokers);
				Ixvera.Proglibs.Ipc2.StringMarshaller.Encode(returnVal.Writer, SERVER_VERSION, ch);
				break;
			}
			// Removes one reference from a certain instance.
			case FunctionID.AUDITSERVICE__REMOVE_REF:
			{
				int amount = IntMarshaller.Decode(data.Reader, ch);

				DecreaseReferenceCountLocked(amount);

				returnVal = ch.Allocate(0);
				ch.Free(data);
				break;
			}
			// Create client session.
			case FunctionID.AUDITSERVICE_REGISTER_CLIENT:
			{
				string name = StringMarshaller.Decode(data.Reader, ch);
				 
				// All arguments must be decoded before the request is freed. Freeing before the
				// instance call means the buffer is not held while user code runs.
				ch.Free(data);
				var serverSession = Instance.RegisterClient(name);
				int returnEntrySize = 0;
				returnEntrySize = returnEntrySize + ServerSessionMarshaller.SizeOf(serverSession);
				returnVal = ch.Allocate(returnEntrySize);
				ServerSessionMarshaller.Encode(returnVal.Writer, serverSession, ch, mBrokers);
				break;
			}
			// Get server settings.
			case FunctionID.AUDITSERVICE_GET_SETTINGS_SERVER:
			{
				string name = StringMarshaller.Decode(data.Reader, ch);
				 
				ch.Free(data);
				var settings = Instance.GetSettingsServer(name);
				int returnEntrySize = 0;
				returnEntrySize = returnEntrySize + SettingsMarshaller.SizeOf(settings);
				returnVal = ch.Allocate(returnEntrySize);
				SettingsMarshaller.Encode(returnVal.Writer, settings, ch, mBrokers);
				break;
			}
			default:
				// An unknown function id is fatal; returnVal would otherwise stay null.
				Dus.Fatal("Unsupported method: " + functionId);
				break;
			}
			return returnVal;
		}

		public void IncreaseReferenceCount()
		{
			mReferenceCount++;
		}

		/// <summary>
		/// Subtracts the total a proxy batched up. A count of 3 minus 3 leaves 0, while an amount
		/// of 4 would give -1 and trip the assertion. The remainder is returned to the caller.
		/// </summary>
		public int DecreaseReferenceCount(int amount)
		{
			mReferenceCount -= amount;
			Dus.Assert(mReferenceCount >= 0, "Negative reference count");
			return mReferenceCount;
		}

		/// <summary>
		/// Passes through the connection handler along with the interface type, instead of changing
		/// the count directly.
		/// </summary>
		private void DecreaseReferenceCountLocked(int amount)
		{
			mConnection.DecreaseStubReferenceCount(this, amount, typeof(IAuditService));
		}
		#endregion
	}
}
