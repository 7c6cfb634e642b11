/*
 * Supplies what each test needs: a recording back end built from DispatchProxy objects, a broker
 * that logs every stub and proxy it makes and wraps the session stub in a counting stub, and a
 * base class that registers a server and connects a client. Every call the server receives ends in
 * RecordingService.Receive, so Calls holds them in arrival order. ServerTest.Dispose disconnects
 * only the client stored in mClient and then unregisters the server, so a test must store its
 * client there to have it torn down.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Ixvera.IFace.Auditi;
using Ixvera.Proglibs.Ipc2;
using Xunit;

// One server per process: the tests share the IPC2_PORT setting.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Auditi.Tests
{
    /// <summary>
    /// The tests' own audit service, as a back end writes one: it records each call it receives as
    /// its name followed by its arguments, hands out one session and one settings object, and answers
    /// the other calls with <see cref="Answer"/>.
    /// </summary>
    public class RecordingService
    {
        /// <summary>
        /// Each entry is the method name followed by the call's arguments. Receive locks it because
        /// calls can come from the connection threads that Connector starts.
        /// </summary>
        public readonly List<object[]> Calls = new List<object[]>();
        /// <summary>
        /// Used for every call except RegisterClient and GetSettingsServer. The default returns
        /// null, so a test that needs a result replaces it before the call.
        /// </summary>
        public Func<string, object> Answer = name => null;
        public readonly IAuditService Service;
        public readonly IServerSession Session;
        public readonly ISettings Settings;

        public RecordingService()
        {
            Service = Make<IAuditService>();
            Session = Make<IServerSession>();
            Settings = Make<ISettings>();
        }

        /// <summary>
        /// The owner is set after Create because DispatchProxy builds the Receiver through its
        /// parameterless constructor. The cast goes through object because T is not statically
        /// known to be a Receiver.
        /// </summary>
        T Make<T>() where T : class
        {
            T instance = DispatchProxy.Create<T, Receiver>();
            ((Receiver)(object)instance).mOwner = this;
            return instance;
        }

        /// <summary>
        /// Builds [name, arg1, ..., argN] by copying args after slot 0. For example,
        /// ClearAuditlog(user) gives { "ClearAuditlog", user }. RegisterClient always returns the
        /// one Session object, which lets the server find an existing stub by key on a repeat
        /// registration.
        /// </summary>
        object Receive(MethodInfo method, object[] args)
        {
            var call = new object[args.Length + 1];
            call[0] = method.Name;
            args.CopyTo(call, 1);
            lock (Calls)
            {
                Calls.Add(call);
            }
            return method.Name == "RegisterClient" ? Session : method.Name == "GetSettingsServer" ? Settings : Answer(method.Name);
        }

        /// <summary>
        /// Kept public, non-sealed and with a parameterless constructor, as DispatchProxy.Create
        /// requires of its proxy type.
        /// </summary>
        public class Receiver : DispatchProxy
        {
            internal RecordingService mOwner;

            protected override object Invoke(MethodInfo method, object[] args)
            {
                return mOwner.Receive(method, args);
            }
        }
    }

    /// <summary>A caller's brokers: records each stub and proxy made and wraps the session stubs.</summary>
    public class RecordingBroker : InterfaceBroker, IInterfaceBrokers
    {
        /// <summary>
        /// Entries read "TypeName Id", for example "CountingStub 1". Stubs and proxies share this
        /// list, so tests can check how server and client creation interleave.
        /// </summary>
        public readonly List<string> Made = new List<string>();
        public readonly List<IStub> Stubs = new List<IStub>();
        /// <summary>
        /// The connection of the latest stub. RuleTests uses it to allocate buffers and to call
        /// Receive directly.
        /// </summary>
        public ConnectionHandler Server;
        public CountingStub SessionStub;

        public InterfaceBroker Auditi => this;

        /// <summary>
        /// Stubs are made on the server's accept and serve threads, so Made is locked here and in
        /// the proxy overload.
        /// </summary>
        IStub Seen(IStub stub, ConnectionHandler ch)
        {
            lock (Made)
            {
                Made.Add(stub.GetType().Name + " " + stub.Id);
                Stubs.Add(stub);
                Server = ch;
            }
            return stub;
        }

        IProxy Seen(IProxy proxy)
        {
            lock (Made)
            {
                Made.Add(proxy.GetType().Name + " " + proxy.StubId);
            }
            return proxy;
        }

        public override IStub MakeAuditServiceStub(object key, int id, ConnectionHandler ch, IInterfaceBrokers brokers, IAuditService instance)
            => Seen(base.MakeAuditServiceStub(key, id, ch, brokers, instance), ch);

        /// <summary>
        /// The connection then dispatches through the wrapper, and Made records its type name.
        /// SessionStub keeps only the latest wrapper.
        /// </summary>
        public override IStub MakeServerSessionStub(object key, int id, ConnectionHandler ch, IInterfaceBrokers brokers, IServerSession instance)
            => Seen(SessionStub = new CountingStub(base.MakeServerSessionStub(key, id, ch, brokers, instance)), ch);

        public override IStub MakeSettingsStub(object key, int id, ConnectionHandler ch, IInterfaceBrokers brokers, ISettings instance)
            => Seen(base.MakeSettingsStub(key, id, ch, brokers, instance), ch);

        public override IProxy MakeAuditServiceProxy(int id, ConnectionHandler ch, IInterfaceBrokers brokers)
            => Seen(base.MakeAuditServiceProxy(id, ch, brokers));

        public override IProxy MakeServerSessionProxy(int id, ConnectionHandler ch, IInterfaceBrokers brokers)
            => Seen(base.MakeServerSessionProxy(id, ch, brokers));

        public override IProxy MakeSettingsProxy(int id, ConnectionHandler ch, IInterfaceBrokers brokers)
            => Seen(base.MakeSettingsProxy(id, ch, brokers));
    }

    /// <summary>Wraps a stub and counts the calls it passes on.</summary>
    public class CountingStub : IStub
    {
        readonly IStub mInner;
        public int Calls;

        public CountingStub(IStub inner)
        {
            mInner = inner;
        }

        /// <summary>
        /// Id and Key forward to the inner stub, so the key match in GetOrCreateStub and the id
        /// table treat the wrapper as the stub it wraps.
        /// </summary>
        public int Id => mInner.Id;

        public object Key => mInner.Key;

        public bool LogCall(int methodId) => mInner.LogCall(methodId);

        public ByteStream Receive(ByteStream data, ConnectionHandler ch)
        {
            // Counted before forwarding, so a call that throws in the inner stub is still counted.
            Calls++;
            return mInner.Receive(data, ch);
        }

        public void IncreaseReferenceCount() => mInner.IncreaseReferenceCount();

        public int DecreaseReferenceCount(int amount) => mInner.DecreaseReferenceCount(amount);
    }

    /// <summary>Each test's server and client; disconnected and unregistered after the test.</summary>
    public abstract class ServerTest : IDisposable
    {
        /// <summary>
        /// A fresh recorder for each test, because xUnit builds a new test class instance per test.
        /// </summary>
        protected readonly RecordingService mServer = new RecordingService();
        protected IAuditService mClient;

        /// <summary>
        /// Storing the client in mClient lets Dispose disconnect it.
        /// </summary>
        protected IAuditService Connect()
        {
            AuditServiceConnector.RegisterServer(mServer.Service);
            return mClient = AuditServiceConnector.Connect();
        }

        protected RecordingBroker ConnectUsingBrokers()
        {
            // One object serves as the server's stub broker and the client's proxy broker, so Made
            // records both sides in one list.
            var brokers = new RecordingBroker();
            AuditServiceConnector.RegisterServerUsingBrokers(mServer.Service, brokers);
            mClient = AuditServiceConnector.ConnectUsingBrokers(brokers);
            return brokers;
        }

        /// <summary>
        /// Equal seeds give identical field values, so a test can rebuild the argument it expects
        /// the server to have received.
        /// </summary>
        protected static UserIdentification User(int seed)
        {
            return new UserIdentification { UserPrincipalName = "user" + seed + "@example.org", HostAddress = "host" + seed };
        }

        public void Dispose()
        {
            if (mClient != null)
            {
                AuditServiceConnector.Disconnect(mClient);
            }
            // Runs even when mClient is null, so a server that a test registered without Connect
            // is stopped too.
            AuditServiceConnector.UnregisterServer();
        }
    }
}
