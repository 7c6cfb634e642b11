// Stand-in for Ixvera's IPC2 runtime: one end of one TCP connection.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;

namespace Ixvera.Proglibs.Ipc2
{
    /// <summary>
    /// One end of one connection. A client sends each request as a frame (length, bytes) and waits for
    /// its reply; a server reads the stub id that begins each request and hands the rest to that stub.
    /// </summary>
    public class ConnectionHandler
    {
        readonly TcpClient mClient;
        readonly NetworkStream mStream;
        readonly List<string> mModuleNames;
        readonly object mSendLock = new object();
        readonly Dictionary<int, (IStub Stub, Type Type)> mStubs = new Dictionary<int, (IStub, Type)>();
        readonly Dictionary<int, WeakReference<IProxy>> mProxies = new Dictionary<int, WeakReference<IProxy>>();
        int mNextStubId;
        volatile bool mConnected = true;

        internal ConnectionHandler(TcpClient client, bool isServer, List<string> moduleNames)
        {
            mClient = client;
            mClient.NoDelay = true;
            mStream = client.GetStream();
            mModuleNames = moduleNames;
            IsServer = isServer;
        }

        public bool IsServer { get; }

        public bool IsConnected => mConnected;

        /// <summary>The module's index in the module names that the connection was made with.</summary>
        public byte GetModuleId(string moduleName)
        {
            return (byte)mModuleNames.IndexOf(moduleName);
        }

        public ByteStream Allocate(int size)
        {
            return new ByteStream(new MemoryStream(size));
        }

        public void Free(ByteStream stream)
        {
            stream?.Release();
        }

        /// <summary>Sends one request and returns its reply, or null when the connection is closed or lost.</summary>
        public ByteStream Send(ByteStream stream, bool sendOnlyIfConnected)
        {
            lock (mSendLock)
            {
                if (!mConnected)
                {
                    Dus.Dus.Assert(sendOnlyIfConnected, "Send on a closed connection", "IPC2");
                    return null;
                }
                try
                {
                    WriteFrame(stream);
                    ByteStream reply = ReadFrame();
                    if (reply == null)
                    {
                        Close();
                    }
                    return reply;
                }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException)
                {
                    Close();
                    return null;
                }
            }
        }

        /// <summary>The stub of this key and type, with its count raised, else a new stub with the next id.</summary>
        public IStub GetOrCreateStub(object key, Type type, Func<object, int, ConnectionHandler, IStub> factory)
        {
            lock (mStubs)
            {
                foreach (var entry in mStubs.Values)
                {
                    if (ReferenceEquals(entry.Stub.Key, key) && entry.Type == type)
                    {
                        entry.Stub.IncreaseReferenceCount();
                        return entry.Stub;
                    }
                }
                IStub stub = factory(key, mNextStubId++, this);
                mStubs[stub.Id] = (stub, type);
                return stub;
            }
        }

        public IStub GetStub(int id)
        {
            lock (mStubs)
            {
                return mStubs.TryGetValue(id, out var entry) ? entry.Stub : null;
            }
        }

        /// <summary>Lowers the stub's count and drops the stub when it reaches zero.</summary>
        public void DecreaseStubReferenceCount(IStub stub, int amount, Type type)
        {
            lock (mStubs)
            {
                if (stub.DecreaseReferenceCount(amount) == 0)
                {
                    mStubs.Remove(stub.Id);
                }
            }
        }

        /// <summary>The live proxy of this stub id, with its count raised, else a new one. Proxies are held weakly.</summary>
        public IProxy GetOrCreateProxy(int stubId, Func<int, ConnectionHandler, IProxy> factory)
        {
            lock (mProxies)
            {
                if (mProxies.TryGetValue(stubId, out var weak) && weak.TryGetTarget(out IProxy proxy))
                {
                    proxy.IncreaseReferenceCount();
                    return proxy;
                }
                proxy = factory(stubId, this);
                mProxies[stubId] = new WeakReference<IProxy>(proxy);
                return proxy;
            }
        }

        public void RemoveProxy(int stubId)
        {
            lock (mProxies)
            {
                mProxies.Remove(stubId);
            }
        }

        /// <summary>Serves this connection's requests one at a time until it closes.</summary>
        internal void Serve()
        {
            try
            {
                ByteStream request;
                while ((request = ReadFrame()) != null)
                {
                    IStub stub = GetStub(IntMarshaller.Decode(request.Reader, this));
                    WriteFrame(stub.Receive(request, this));
                }
            }
            catch (Exception e)
            {
                if (mConnected)
                {
                    Console.Error.WriteLine("IPC2: closing the connection after a failed call: " + e);
                }
            }
            Close();
        }

        internal void Close()
        {
            mConnected = false;
            mClient.Close();
        }

        void WriteFrame(ByteStream stream)
        {
            byte[] payload = stream.ToArray();
            var frame = new byte[sizeof(int) + payload.Length];
            BitConverter.TryWriteBytes(frame, payload.Length);
            payload.CopyTo(frame, sizeof(int));
            mStream.Write(frame);
        }

        /// <summary>Reads one frame; null when the other end closed the connection before it.</summary>
        ByteStream ReadFrame()
        {
            var header = new byte[sizeof(int)];
            if (mStream.ReadAtLeast(header, header.Length, throwOnEndOfStream: false) < header.Length)
            {
                return null;
            }
            var payload = new byte[BitConverter.ToInt32(header)];
            mStream.ReadExactly(payload);
            return new ByteStream(new MemoryStream(payload));
        }
    }
}
