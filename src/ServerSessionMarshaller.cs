/*
 * Turns an IServerSession into a 4-byte stub id and back. On the server, encoding finds or creates
 * the stub for the session, and decoding maps an id to its stub and asks the broker for the
 * wrapped instance. On the client, encoding writes the proxy's stub id, and decoding reuses or
 * creates a proxy for the id.
 */
using System.IO;
using Ixvera.Proglibs.Ipc2;

namespace Ixvera.IFace.Auditi
{
	public static class ServerSessionMarshaller
	{
		/// <summary>
		/// Fixed size regardless of the value, since only the stub id is written.
		/// </summary>
		public static int SizeOf(IServerSession value)
		{
			return 4;
		}

		public static void Encode(BinaryWriter toSend, IServerSession serverSession, ConnectionHandler ch, IInterfaceBrokers brokers)
		{
			if (ch.IsServer)
			{
				IStub stub = ch.GetOrCreateStub(serverSession, typeof(IServerSession), (key, id, handler) => brokers.Auditi.MakeServerSessionStub(key, id, handler, brokers, serverSession));
				toSend.Write(stub.Id);
			}
			else
			{
				var proxy = serverSession as IProxy;
				toSend.Write(proxy.StubId);
			}
		}

		public static IServerSession Decode(BinaryReader data, ConnectionHandler ch, IInterfaceBrokers brokers)
		{
			IServerSession serverSession = null;

			int stubID = data.ReadInt32();

			if (ch.IsServer)
			{
				IStub stub = ch.GetStub(stubID);
				serverSession = brokers.Auditi.GetServerSessionInstance(stub);
			}
			else
			{
				serverSession = ch.GetOrCreateProxy(stubID, (id, handler) => brokers.Auditi.MakeServerSessionProxy(id, handler, brokers)) as IServerSession;
			}

			return serverSession;
		}
	}
}
