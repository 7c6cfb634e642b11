using System.Collections.Generic;
using System.IO;
using Ixvera.Proglibs.Ipc2;
using Ixvera.Proglibs.Dus;

namespace Ixvera.IFace.Auditi
{
	/// <summary>
	/// Entry point for both sides of the "AUDITI" service: servers register an instance, and
	/// clients connect and receive a proxy. Every call goes through the single sInstance.
	/// </summary>
	public class AuditServiceConnector : Connector
	{
		/// <summary>
		/// Register the instance to receive connections and calls.
		/// </summary>
		public static void RegisterServer(IAuditService instance)
		{
			// Registers for local connections only, because allowRemote is false here.
			RegisterServerUsingBrokers(instance, false, new InterfaceBrokers());
		}

		public static void RegisterServer(IAuditService instance, bool allowRemote)
		{
			RegisterServerUsingBrokers(instance, allowRemote, new InterfaceBrokers());
		}

		/// <summary>
		/// Register the instance to receive connections and calls.
		/// This function allows to specify another set of brokers than the default brokers.
		/// These enable the object creation of proxies and stubs.
		/// Use this to create wrapper proxies/stubs e.g. to collect informations about
		/// calls.
		/// </summary>
		public static void RegisterServerUsingBrokers(IAuditService instance, IInterfaceBrokers brokers)
		{
			RegisterServerUsingBrokers(instance, false, brokers);
		}

		public static void RegisterServerUsingBrokers(IAuditService instance, bool allowRemote, IInterfaceBrokers brokers)
		{
			// The protocol checksum is set before registration, so it is in place by the time a
			// client can connect.
			sInstance.SetProtocolChksum("EAC7D01B3C75DCB070C375D0CD93EA69");
			List<string> moduleNames = new List<string>();
			// "auditi" must match the module name that proxies and stubs pass to GetModuleId.
			moduleNames.Add("auditi");

			// Every stub this factory creates wraps the same registered instance.
			sInstance.RegisterServerImpl("AUDITI", allowRemote, typeof(IAuditService), instance,
				(key, id, ch) => brokers.Auditi.MakeAuditServiceStub(key, id, ch, brokers, instance), moduleNames);
		}

		/// <summary>
		/// Unregister a previously registered server instance.
		/// </summary>
		public static void UnregisterServer()
		{
			sInstance.UnregisterServerImpl();
		}

		/// <summary>
		/// Connect to a local server.
		/// </summary>
		public static IAuditService Connect()
		{
			// A null host selects the local server.
			return ConnectUsingBrokers(null, new InterfaceBrokers());
		}

		/// <summary>
		/// Connect to a IPC2 server.
		/// </summary>
		/// <param name="host">Ip or name of host on which server is executed</param>
		public static IAuditService Connect(string host)
		{
			return ConnectUsingBrokers(host, new InterfaceBrokers());
		}

		/// <summary>
		/// Connect to a local server.
		/// This function allows to specify another set of brokers than the default
		/// brokers.
		/// These enable the object creation of proxies and stubs.
		/// Use this to create wrapper proxies/stubs e.g. to collect information about
		/// calls.
		/// </summary>
		public static IAuditService ConnectUsingBrokers(IInterfaceBrokers brokers)
		{
			return ConnectUsingBrokers(null, brokers);
		}

		public static IAuditService ConnectUsingBrokers(string host, IInterfaceBrokers brokers)
		{
			List<string> moduleNames = new List<string>();
			moduleNames.Add("auditi");

			var ch = sInstance.ConnectImpl("AUDITI", host, moduleNames);
			// 9 bytes: a 4-byte stub id, a 1-byte module id and a 4-byte function id. Stub id and
			// module id are both 0 because no stub exists yet for this connection.
			var send = ch.Allocate(9);
			IntMarshaller.Encode(send.Writer, 0, ch);
			ByteMarshaller.Encode(send.Writer, 0, ch);
			IntMarshaller.Encode(send.Writer, (int)FunctionID.AUDITSERVICE__CONNECT, ch);

			var buffer = ch.Send(send, true);
			// The reply holds the proxy first and the version string second, matching the CONNECT
			// case in AuditServiceStub.
			var servPtr = AuditServiceMarshaller.Decode(buffer.Reader, ch, brokers);
			string serverVersion = StringMarshaller.Decode(buffer.Reader, ch);
			// The reply is freed before the version check, so the buffer is returned whatever the
			// check does.
			ch.Free(buffer);

			// Versions must match exactly as strings, so "10.1.0" against "10.1.1" fails.
			Dus.Assert(serverVersion == CLIENT_VERSION, "Server version differs from client version (" + serverVersion + " != " + CLIENT_VERSION + ")");

			return servPtr;
		}

		/// <summary>
		/// Disconnect from a connected server.
		/// </summary>
		public static void Disconnect(IAuditService connectorProxy)
		{
			// The argument must be the AuditServiceProxy returned by Connect; for any other
			// IAuditService the cast yields null.
			sInstance.DisconnectImpl((connectorProxy as AuditServiceProxy).GetConnectionHandler());
		}

		private static AuditServiceConnector sInstance = new AuditServiceConnector();
		private const string CLIENT_VERSION = "10.1.0";
	}
}
namespace Ixvera.IFace.Auditi
{
	public static class AuditServiceMarshaller
	{
		/// <summary>
		/// Only the 4-byte stub id goes on the wire, whatever the value is.
		/// </summary>
		public static int SizeOf(IAuditService value)
		{
			return 4;
		}

		public static void Encode(BinaryWriter toSend, IAuditService auditService, ConnectionHandler ch, IInterfaceBrokers brokers)
		{
			// The server sends the id of the stub for its local object, obtained through
			// GetOrCreateStub. The client sends back the id its proxy already holds.
			if (ch.IsServer)
			{
				IStub stub = ch.GetOrCreateStub(auditService, typeof(IAuditService), (key, id, handler) => brokers.Auditi.MakeAuditServiceStub(key, id, handler, brokers, auditService));
				toSend.Write(stub.Id);
			}
			else
			{
				// On the client the value must be a proxy obtained from a connection; a local
				// implementation is not an IProxy.
				var proxy = auditService as IProxy;
				toSend.Write(proxy.StubId);
			}
		}

		public static IAuditService Decode(BinaryReader data, ConnectionHandler ch, IInterfaceBrokers brokers)
		{
			IAuditService auditService = null;

			// The id is read before branching, so both sides consume exactly 4 bytes.
			int stubID = data.ReadInt32();

			if (ch.IsServer)
			{
				IStub stub = ch.GetStub(stubID);
				// On the server the id is mapped back to the local instance behind the stub.
				auditService = brokers.Auditi.GetAuditServiceInstance(stub);
			}
			else
			{
				auditService = ch.GetOrCreateProxy(stubID, (id, handler) => brokers.Auditi.MakeAuditServiceProxy(id, handler, brokers)) as IAuditService;
			}

			return auditService;
		}
	}
}
