/*
 * Runs each test against a live TCP server and compares what RecordingService recorded with what
 * the client sent. Most tests connect through ServerTest, register a session, make calls and
 * assert the exact Calls sequence, whose first entry is the RegisterClient call. AssertEachArrives
 * drives event methods through reflection, using Sample to give every argument in a test its own
 * seed. The broker tests read stub ids from Made to check creation order and reference counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using Ixvera.IFace.Auditi;
using Ixvera.Proglibs.Ipc2;
using Xunit;

namespace Auditi.Tests
{
    /// <summary>One test for each job of the library, over a real connection.</summary>
    public class JobTests : ServerTest
    {
        /// <summary>
        /// After UnregisterServer the listener is stopped, so a new Connect is refused. Registering
        /// again inside Connect lets the second client through, and both registrations reach the
        /// recorder.
        /// </summary>
        [Fact]
        public void Serve_ClientsConnectWhileRegisteredNotAfter()
        {
            AuditServiceConnector.RegisterServer(mServer.Service, false);
            AuditServiceConnector.Connect().RegisterClient("first");
            AuditServiceConnector.UnregisterServer();
            Assert.ThrowsAny<SocketException>(() => AuditServiceConnector.Connect());

            Connect().RegisterClient("second");
            Assert.Equal(new[] { new object[] { "RegisterClient", "first" }, new object[] { "RegisterClient", "second" } }, mServer.Calls);
        }

        /// <summary>
        /// Connects once with no host and once by name. After Disconnect, the local proxy's call
        /// must fail with the lost-connection message. Only the two calls made before it are
        /// recorded.
        /// </summary>
        [Fact]
        public void Connect_CallsReachServerUntilDisconnected()
        {
            AuditServiceConnector.RegisterServer(mServer.Service);
            IAuditService local = AuditServiceConnector.Connect();
            mClient = AuditServiceConnector.Connect("localhost");
            local.RegisterClient("local");
            mClient.GetSettingsServer("by host");
            AuditServiceConnector.Disconnect(local);

            var error = Assert.Throws<InvalidOperationException>(() => local.RegisterClient("after"));
            Assert.Contains("connection was lost", error.Message);
            Assert.Equal(new[] { new object[] { "RegisterClient", "local" }, new object[] { "GetSettingsServer", "by host" } }, mServer.Calls);
        }

        [Fact]
        public void ClientSession_RegisterAndUnregister()
        {
            // Unregister takes no arguments, so its entry holds only the name.
            Connect().RegisterClient("client A").Unregister();
            Assert.Equal(new[] { new object[] { "RegisterClient", "client A" }, new object[] { "Unregister" } }, mServer.Calls);
        }

        [Fact]
        public void AuditlogFile_ServerResultComesBack()
        {
            IServerSession session = Connect().RegisterClient("files");
            // Answer is swapped between the two calls, so each result must come from the server.
            // Calls[0] is RegisterClient, which is why the checks read indices 1 and 2.
            mServer.Answer = name => FileResult.WriteError;
            Assert.Equal(FileResult.WriteError, session.GetAuditlogFile(User(1), "/full/audit.log"));
            mServer.Answer = name => FileResult.NoError;
            Assert.Equal(FileResult.NoError, session.GetAuditlogFile(User(2), "/tmp/audit.log"));
            Assert.Equal(new object[] { "GetAuditlogFile", User(1), "/full/audit.log" }, mServer.Calls[1]);
            Assert.Equal(new object[] { "GetAuditlogFile", User(2), "/tmp/audit.log" }, mServer.Calls[2]);
        }

        [Fact]
        public void ClearAuditlog_ServerGetsUser()
        {
            Connect().RegisterClient("clear").ClearAuditlog(User(3));
            Assert.Equal(new object[] { "ClearAuditlog", User(3) }, mServer.Calls[1]);
        }

        [Fact]
        public void UserEvents_ArriveIntact()
        {
            AssertEachArrives("LogLogin", "LogLogout", "LogSendUserPasswordResetEmail", "LogEditUserPassword", "LogPasswordChange");
        }

        [Fact]
        public void ConfigurationEvents_ArriveAsTheCallsTheyWere()
        {
            // Picks every IServerSession method whose name starts with LogEdit and that has four
            // parameters. The count of 19 pins that set, so adding or removing such a method fails
            // here first.
            string[] edits = typeof(IServerSession).GetMethods()
                .Where(method => method.Name.StartsWith("LogEdit") && method.GetParameters().Length == 4)
                .Select(method => method.Name).ToArray();
            Assert.Equal(19, edits.Length);
            AssertEachArrives(edits.Append("LogConfigurationChanged").Append("LogActionTriggered").ToArray());
        }

        [Fact]
        public void SystemEvents_ArriveIntact()
        {
            AssertEachArrives("LogSystemSecureWipe", "LogReinstallationConfirmed", "LogSystemReinstalled",
                "LogSystemStatusChanged", "LogIntegrityGuardTriggered", "LogRawMessage");
        }

        [Fact]
        public void JobEvents_ArriveWithListsInOrder()
        {
            AssertEachArrives("LogJobStatusChanged", "LogJobAction");
        }

        [Fact]
        public void Settings_KeysAndItemsArriveValuesComeBack()
        {
            // The empty Value and the empty inner list check that empty strings and empty lists
            // survive the round trip.
            var items = new List<SettingItem> { new SettingItem { Key = "a", Value = "1" }, new SettingItem { Key = "b", Value = "" } };
            var possible = new PossibleValues { SubKeys = { "x", "y" }, Values = { new List<string> { "1", "2" }, new List<string>() } };
            // GetSetting gets items. Every other call answered through Answer, here
            // GetPossibleValues, gets possible.
            mServer.Answer = name => name == "GetSetting" ? items : possible;

            ISettings settings = Connect().GetSettingsServer("settings client");
            Assert.Equal(items, settings.GetSetting(new List<string> { "a", "b" }));
            settings.SetSetting(items);
            Assert.Equal(possible, settings.GetPossibleValues("a"));
            // Not sent over the connection: this checks that the copy constructor keeps a null
            // inner list and stays equal to its source.
            var withNullList = new PossibleValues { Values = { null, new List<string> { "1" } } };
            Assert.Equal(withNullList, new PossibleValues(withNullList));
            Assert.Equal(new[] {
                new object[] { "GetSettingsServer", "settings client" },
                new object[] { "GetSetting", new List<string> { "a", "b" } },
                new object[] { "SetSetting", items },
                new object[] { "GetPossibleValues", "a" } }, mServer.Calls);
        }

        [Fact]
        public void CustomBrokers_SeeAndWrapEachStubAndProxy()
        {
            RecordingBroker brokers = ConnectUsingBrokers();
            IServerSession session = mClient.RegisterClient("brokered");
            session.LogLogout(User(4), EventOutcome.Failure);
            mClient.GetSettingsServer("brokered");

            // Expected order: the root stub 0 is made when the server accepts, then the client's
            // proxy for it. RegisterClient adds stub 1 in its wrapper and proxy 1, and
            // GetSettingsServer adds stub 2 and proxy 2. SessionStub.Calls is 1 because only
            // LogLogout passed through the session stub.
            Assert.Equal(new[] { "AuditServiceStub 0", "AuditServiceProxy 0", "CountingStub 1", "ServerSessionProxy 1", "SettingsStub 2", "SettingsProxy 2" }, brokers.Made);
            Assert.Equal(1, brokers.SessionStub.Calls);
            Assert.Equal(new object[] { "LogLogout", User(4), EventOutcome.Failure }, mServer.Calls[1]);
        }

        [Fact]
        public void ReleaseReferences_ServerDropsStubAtZero()
        {
            RecordingBroker brokers = ConnectUsingBrokers();
            IServerSession first = mClient.RegisterClient("one");
            // Session is the same object both times, so the server raises stub 1's count and the
            // client gets the same live proxy.
            Assert.Same(first, mClient.RegisterClient("one"));
            ((IProxy)first).ReleaseReferences();

            // ReleaseReferences took stub 1 to zero and the server dropped it. So this
            // registration creates stub 2 and a new proxy, and the call checks that the new stub
            // serves.
            IServerSession again = mClient.RegisterClient("one");
            again.LogReinstallationConfirmed();
            Assert.NotSame(first, again);
            Assert.Equal(new[] { "CountingStub 1", "CountingStub 2" }, brokers.Made.Where(made => made.StartsWith("CountingStub")));
        }

        /// <summary>Calls each named method of a client's session with arguments of its own; the server must receive exactly those calls.</summary>
        void AssertEachArrives(params string[] names)
        {
            IServerSession session = Connect().RegisterClient("events");
            // The expected list starts with the registration that the session came from.
            var expected = new List<object[]> { new object[] { "RegisterClient", "events" } };
            int seed = 0;
            foreach (string name in names)
            {
                var method = typeof(IServerSession).GetMethod(name);
                // seed rises across all parameters of all methods, so no two arguments in one test
                // share a seed. For example, two methods with two parameters each get seeds 1, 2
                // and then 3, 4.
                object[] args = method.GetParameters().Select(parameter => Sample(parameter.ParameterType, ++seed)).ToArray();
                method.Invoke(session, args);
                expected.Add(args.Prepend(name).ToArray());
            }
            Assert.Equal(expected, mServer.Calls);
        }

        /// <summary>
        /// Returns a value for each parameter type the event methods use. Any unmatched type falls
        /// through to a two-item List&lt;ChangedItem&gt;. Enums cycle by remainder, so seed 5 on a
        /// three-value enum picks index 2.
        /// </summary>
        static object Sample(Type type, int seed)
        {
            if (type == typeof(string))
            {
                return "text " + seed;
            }
            if (type.IsEnum)
            {
                var values = Enum.GetValues(type);
                return values.GetValue(seed % values.Length);
            }
            if (type == typeof(UserIdentification))
            {
                return User(seed);
            }
            if (type == typeof(Job))
            {
                return new Job { Id = "job" + seed, Name = "print " + seed, Owner = "owner" + seed };
            }
            if (type == typeof(List<Job>))
            {
                // The second job's seed is offset by 100 so the two jobs differ and their order
                // shows in the comparison.
                return new List<Job> { (Job)Sample(typeof(Job), seed), (Job)Sample(typeof(Job), seed + 100) };
            }
            return new List<ChangedItem> {
                new ChangedItem { Item = "item" + seed, NewValue = "new" + seed, Outcome = EventOutcome.Failure },
                new ChangedItem { Item = "other" + seed, NewValue = "", Outcome = EventOutcome.Success } };
        }
    }
}
