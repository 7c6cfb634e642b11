// Stand-in for Ixvera's IPC2 runtime: what the generated stubs and proxies implement.

namespace Ixvera.Proglibs.Ipc2
{
    /// <summary>The server side of one object on one connection: serves the calls sent to its id.</summary>
    public interface IStub
    {
        int Id { get; }

        /// <summary>The object that the stub serves; the same key gets the same stub.</summary>
        object Key { get; }

        bool LogCall(int methodId);

        /// <summary>Serves one call (module id, function id, arguments) and returns its reply.</summary>
        ByteStream Receive(ByteStream data, ConnectionHandler ch);

        void IncreaseReferenceCount();

        int DecreaseReferenceCount(int amount);
    }

    /// <summary>The client side of one stub: sends the calls made on it.</summary>
    public interface IProxy
    {
        int StubId { get; }

        /// <summary>Tells the server that this proxy holds no more references to its stub.</summary>
        void ReleaseReferences();

        void IncreaseReferenceCount();
    }
}
