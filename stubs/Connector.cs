// Stand-in for Ixvera's IPC2 runtime: registering a server and connecting to it over TCP.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Ixvera.Proglibs.Ipc2
{
    /// <summary>
    /// Base of the generated connectors. The server listens on TCP, on loopback unless remote clients are
    /// allowed; the port is the environment variable IPC2_PORT, else <see cref="DefaultPort"/>.
    /// </summary>
    public class Connector
    {
        /// <summary>The port when IPC2_PORT is not set.</summary>
        public const int DefaultPort = 47310;

        TcpListener mListener;
        readonly List<ConnectionHandler> mConnections = new List<ConnectionHandler>();
        string mProtocolChksum;

        static int Port => int.TryParse(Environment.GetEnvironmentVariable("IPC2_PORT"), out int port) ? port : DefaultPort;

        /// <summary>Keeps the checksum of the protocol; both ends of this stand-in are built from the same code, so it is not compared.</summary>
        public void SetProtocolChksum(string chksum)
        {
            mProtocolChksum = chksum;
        }

        /// <summary>Listens for clients; each accepted connection gets its root stub, id 0, made by stubFactory for instance.</summary>
        public void RegisterServerImpl(string name, bool allowRemote, Type type, object instance,
            Func<object, int, ConnectionHandler, IStub> stubFactory, List<string> moduleNames)
        {
            var listener = new TcpListener(allowRemote ? IPAddress.Any : IPAddress.Loopback, Port);
            listener.Start();
            mListener = listener;
            new Thread(() => Accept(listener, type, instance, stubFactory, moduleNames)) { IsBackground = true, Name = name }.Start();
        }

        /// <summary>Stops listening and closes the server's connections.</summary>
        public void UnregisterServerImpl()
        {
            mListener?.Stop();
            mListener = null;
            lock (mConnections)
            {
                foreach (var ch in mConnections)
                {
                    ch.Close();
                }
                mConnections.Clear();
            }
        }

        /// <summary>Connects to the server on host, or on this machine when host is null.</summary>
        public ConnectionHandler ConnectImpl(string name, string host, List<string> moduleNames)
        {
            var client = new TcpClient();
            client.Connect(host ?? "localhost", Port);
            return new ConnectionHandler(client, false, moduleNames);
        }

        public void DisconnectImpl(ConnectionHandler ch)
        {
            ch.Close();
        }

        void Accept(TcpListener listener, Type type, object instance,
            Func<object, int, ConnectionHandler, IStub> stubFactory, List<string> moduleNames)
        {
            try
            {
                while (true)
                {
                    var ch = new ConnectionHandler(listener.AcceptTcpClient(), true, moduleNames);
                    ch.GetOrCreateStub(instance, type, stubFactory);
                    lock (mConnections)
                    {
                        mConnections.Add(ch);
                    }
                    new Thread(() => Serve(ch)) { IsBackground = true }.Start();
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                // The listener was stopped.
            }
        }

        void Serve(ConnectionHandler ch)
        {
            ch.Serve();
            lock (mConnections)
            {
                mConnections.Remove(ch);
            }
        }
    }
}
