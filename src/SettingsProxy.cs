using System;
using System.Collections.Generic;
using Ixvera.Proglibs.Ipc2;
using Ixvera.Proglibs.Dus;

namespace Ixvera.IFace.Auditi
{
    /// <summary>Proxy class for remote interface access over IPC</summary>
    internal class SettingsProxy : ISettings, IProxy
    {
        private bool mDisposed;
        private ConnectionHandler mConnectionHandler;
        private readonly IInterfaceBrokers mBrokers;
        private byte mModuleId;

        /// <summary>Gets the id of the corresponding stub object on the server.</summary>
        public int StubId { get; }

        /// <summary>
        /// Starts at 1 for the creator's reference. The whole count goes in one remove-ref message,
        /// so the server drops every reference at once.
        /// </summary>
        private int mReferenceCount = 1;

        /// <summary>Initializes a new instance of the SettingsProxy class and associates it with the
        /// specified remote stub via its id.</summary>
        /// <param name="stubId">The id of a stub object on the server to which method calls will be forwarded.</param>
        /// <param name="connectionHandler">The connection handler that handles the transportation.</param>
        /// <param name="brokers">The interface brokers used to retrieve implementation.</param>
        internal SettingsProxy(int stubId, ConnectionHandler connectionHandler, IInterfaceBrokers brokers)
        {
            StubId = stubId;
            mConnectionHandler = connectionHandler;
            mBrokers = brokers;
            // Resolved once here and sent in the header of every message.
            mModuleId = mConnectionHandler.GetModuleId("auditi");
        }

        /// <summary>Finalizes an instance of the SettingsProxy class.</summary>
        ~SettingsProxy()
        {
            try
            {
                // Releases only if ReleaseReferences was not already called explicitly.
                if (!mDisposed)
                {
                    ReleaseReferences();
                }
            }
            catch (System.Exception)
            {
                // Throwing exceptions in finalizers should be avoided.
            }
        }

        /// <summary>Send a ReleaseStubReference to the server to let it know that
        /// the reference count for the corresponding stub object should be decreased by amount.</summary>
        public void ReleaseReferences()
        {
            // Set before sending, so the finalizer skips a second release even if the send below
            // throws.
            mDisposed = true;
            if (mConnectionHandler.IsConnected)
            {
                // 13 bytes: stub id (4), module id (1), function id (4) and reference count (4).
                ByteStream content = mConnectionHandler.Allocate(4 + 1 + 4 + 4);
                IntMarshaller.Encode(content.Writer, StubId, mConnectionHandler);
                ByteMarshaller.Encode(content.Writer, mModuleId, mConnectionHandler);
                IntMarshaller.Encode(content.Writer, (int)FunctionID.SETTINGS__REMOVE_REF,
                    mConnectionHandler);
                IntMarshaller.Encode(content.Writer, mReferenceCount, mConnectionHandler);

                ByteStream returnStream = mConnectionHandler.Send(content, sendOnlyIfConnected: true);
                mConnectionHandler.Free(returnStream);
            }
            // Runs even when disconnected, so the handler always drops this proxy from its table.
            mConnectionHandler.RemoveProxy(StubId);
        }

        /// <summary>Increase reference count to the proxy. This is thread safe.</summary>
        public void IncreaseReferenceCount()
        {
            lock (this)
            {
                // The lock serializes concurrent increments so none is lost.
                mReferenceCount++;
            }
        }

        /// <summary>Method to call GetSetting on the server.</summary>
        public List<SettingItem> GetSetting(List<string> keys)
        {
            // 9-byte header: stub id (4), module id (1), function id (4). The argument's encoded
            // size is added next.
            int claimSize = 4 + 1 + 4 + 0;
            claimSize += SettingKeysMarshaller.SizeOf(keys);
            ByteStream data = mConnectionHandler.Allocate(claimSize);
            IntMarshaller.Encode(data.Writer, StubId, mConnectionHandler);
            ByteMarshaller.Encode(data.Writer, mModuleId, mConnectionHandler);
            IntMarshaller.Encode(data.Writer, (int)FunctionID.SETTINGS_GET_SETTING,
                mConnectionHandler);

            
            
            SettingKeysMarshaller.Encode(data.Writer, keys, mConnectionHandler, mBrokers);
            ByteStream returnStream = mConnectionHandler.Send(data, sendOnlyIfConnected: true);
            // A null reply means no answer came back, and the return value cannot be decoded
            // without one.
            Dus.Assert(returnStream != null, "The connection was lost unexpectedly during method call but 'Settings.GetSetting' has a return value or out params!", "DUS", "C:\\agent01\\_work\\5\\b\\Release_x64\\interfaces\\InterMediates\\auditi.ifcodegen\\generated\\cs2\\auditi\\csharp2\\src\\SettingsProxy.cs", 95, "GetSetting");
            List<SettingItem> retVal;
            retVal = SettingItemsMarshaller.Decode(returnStream.Reader, mConnectionHandler, mBrokers);
            mConnectionHandler.Free(returnStream);
            // Keeps this proxy reachable until the reply is decoded, so the finalizer cannot
            // release the server-side stub while a call is still in flight.
            GC.KeepAlive(this);
            return retVal;
        }

        /// <summary>Method to call SetSetting on the server.</summary>
        public void SetSetting(List<SettingItem> items)
        {
            int claimSize = 4 + 1 + 4 + 0;
            claimSize += SettingItemsMarshaller.SizeOf(items);
            ByteStream data = mConnectionHandler.Allocate(claimSize);
            IntMarshaller.Encode(data.Writer, StubId, mConnectionHandler);
            ByteMarshaller.Encode(data.Writer, mModuleId, mConnectionHandler);
            IntMarshaller.Encode(data.Writer, (int)FunctionID.SETTINGS_SET_SETTING,
                mConnectionHandler);

            
            
            SettingItemsMarshaller.Encode(data.Writer, items, mConnectionHandler, mBrokers);
            ByteStream returnStream = mConnectionHandler.Send(data, sendOnlyIfConnected: true);
            // No result is expected, so the reply is only handed back to the handler.
            mConnectionHandler.Free(returnStream);
            GC.KeepAlive(this);
        }

        /// <summary>Method to call GetPossibleValues on the server.</summary>
        public PossibleValues GetPossibleValues(string key)
        {
            int claimSize = 4 + 1 + 4 + 0;
            claimSize += StringMarshaller.SizeOf(key);
            ByteStream data = mConnectionHandler.Allocate(claimSize);
            IntMarshaller.Encode(data.Writer, StubId, mConnectionHandler);
            ByteMarshaller.Encode(data.Writer, mModuleId, mConnectionHandler);
            IntMarshaller.Encode(data.Writer, (int)FunctionID.SETTINGS_GET_POSSIBLE_VALUES,
                mConnectionHandler);

            
            
            StringMarshaller.Encode(data.Writer, key, mConnectionHandler);
            ByteStream returnStream = mConnectionHandler.Send(data, sendOnlyIfConnected: true);
            Dus.Assert(returnStream != null, "The connection was lost unexpectedly during method call but 'Settings.GetPossibleValues' has a return value or out params!", "DUS", "C:\\agent01\\_work\\5\\b\\Release_x64\\interfaces\\InterMediates\\auditi.ifcodegen\\generated\\cs2\\auditi\\csharp2\\src\\SettingsProxy.cs", 134, "GetPossibleValues");
            PossibleValues retVal;
            retVal = PossibleValuesMarshaller.Decode(returnStream.Reader, mConnectionHandler, mBrokers);
            mConnectionHandler.Free(returnStream);
            GC.KeepAlive(this);
            return retVal;
        }
    }
}
