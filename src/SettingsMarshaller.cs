using System.IO;
using Ixvera.Proglibs.Ipc2;
using Ixvera.Proglibs.Dus;

namespace Ixvera.IFace.Auditi
{
    /// <summary>Marshaller for type Settings</summary>
    public static class SettingsMarshaller
    {
        /// <summary>Calculates the size required to marshal the specified Settings instance.</summary>
        /// <param name="value">The Settings instance to be marshaled.</param>
        /// <returns>Returns the number of bytes required.</returns>
        public static int SizeOf(ISettings value)
        {
            // Encode writes only a four-byte stub id and never the settings' state, so the size is
            // the same for every value.
            return 4;
        }

        /// <summary>Encodes a Settings instance to the specified BinaryWriter.</summary>
        /// <param name="toSend">The BinaryWriter to be used.</param>
        /// <param name="settings">The Settings instance to be encoded.</param>
        /// <param name="ch">The connection handler to which data to be sent.</param>
        /// <param name="brokers">The interface brokers used to retrieve implementation.</param>   
        public static void Encode(BinaryWriter toSend, ISettings settings, ConnectionHandler ch, IInterfaceBrokers brokers)
        {
            // A server hands out a stub id for its own object. A client can only send back an
            // object it holds as a proxy, so it sends that proxy's stub id.
            if (ch.IsServer)
            {
                // The factory binds brokers and this settings instance, so the stub it makes
                // serves exactly this object.
                IStub stub = ch.GetOrCreateStub(settings, typeof(ISettings), (key, id, handler) => 
                    brokers.Auditi.MakeSettingsStub(key, id, handler, brokers, settings));
                toSend.Write(stub.Id);
            }
            else
            {
                // Precondition: on a client the value must implement IProxy. Otherwise the cast
                // gives null and the next line throws.
                IProxy proxy = settings as IProxy;
                toSend.Write(proxy.StubId);
            }
        }

        /// <summary>Decodes a Settings instance from the specified BinaryReader.</summary>
        /// <param name="data">The byte stream containing the data to decode.</param>
        /// <param name="ch">The handler which manages the connection.</param>
        /// <param name="brokers">The interface brokers used to retrieve implementation.</param>
        public static ISettings Decode(BinaryReader data, ConnectionHandler ch, IInterfaceBrokers brokers)
        {
            ISettings result = null;
            // On a server this id names one of its own stubs. On a client it is the server's stub
            // id, which a proxy is then made or reused for.
            int encoded = data.ReadInt32();
            if (ch.IsServer)
            {
                IStub stub = ch.GetStub(encoded);
                result = brokers.Auditi.GetSettingsInstance(stub);
            }
            else
            {
                result = ch.GetOrCreateProxy(encoded, 
                    (stubId, handler) => brokers.Auditi.MakeSettingsProxy(stubId, handler, brokers)) as ISettings;
            }
            return result;
        }
    }
}
