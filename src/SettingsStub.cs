/*
 * SettingsStub receives encoded calls for an ISettings instance, decodes the arguments, calls the
 * instance and encodes its result into a reply buffer. Receive skips one leading byte, reads an
 * int function id and switches on it. Each case decodes its arguments and frees the request with
 * ch.Free. It then sizes the reply with the matching SizeOf, so ch.Allocate gets an exact byte
 * count before Encode writes into it. The stub also keeps a reference count that starts at 1.
 */
namespace Ixvera.IFace.Auditi {
class SettingsStub : Ixvera.Proglibs.Ipc2.IStub {
    internal SettingsStub(object key, int id, Ixvera.Proglibs.Ipc2.ConnectionHandler ch, IInterfaceBrokers brokers, ISettings instance) {
        mModuleId = ch.GetModuleId("auditi");
        Key = key;
        Id = id;
        mConnection = ch;
        mBrokers = brokers;
        Instance = instance;
    }
    internal ISettings Instance { get; }

    public int Id { get; }

    public object Key { get; }

    /// <summary>
    /// Returns true for every method id.
    /// </summary>
    public bool LogCall(int methodId) {
        return true;
    }

    public Ixvera.Proglibs.Ipc2.ByteStream Receive(Ixvera.Proglibs.Ipc2.ByteStream data, Ixvera.Proglibs.Ipc2.ConnectionHandler ch) {
        Ixvera.Proglibs.Ipc2.ByteStream returnParameters = null;
        // This leading byte is read and dropped, so the reader sits on the function id.
        Ixvera.Proglibs.Ipc2.ByteMarshaller.Decode(data.Reader, ch);

        int encodedFuncId = Ixvera.Proglibs.Ipc2.IntMarshaller.Decode(data.Reader, ch); // method id
        var funcId = (FunctionID)encodedFuncId;
        switch (funcId) {
        
        case FunctionID.SETTINGS__REMOVE_REF:
        {
            int amount = Ixvera.Proglibs.Ipc2.IntMarshaller.Decode(data.Reader, ch);
            // The drop is handed to the connection handler, together with this stub and ISettings,
            // instead of changing the count here.
            DecreaseReferenceCountLocked(amount);
        
            returnParameters = ch.Allocate(0);
            
            ch.Free(data);
            break;
        }
        
        case FunctionID.SETTINGS_GET_SETTING:
        {
            System.Collections.Generic.List<string?> settingKeys = SettingKeysMarshaller.Decode(data.Reader, ch, mBrokers);
        
            // The request buffer is freed once its arguments are decoded and before the instance
            // runs.
            ch.Free(data);
            
            var settingItems = Instance.GetSetting(settingKeys);
            int settingItemsMarshalledSize = 0;
            settingItemsMarshalledSize += SettingItemsMarshaller.SizeOf(settingItems);
            returnParameters = ch.Allocate(settingItemsMarshalledSize);
            SettingItemsMarshaller.Encode(returnParameters.Writer, settingItems, ch, mBrokers);
            break;
        }
        
        case FunctionID.SETTINGS_SET_SETTING:
        {
            System.Collections.Generic.List<SettingItem> settingItems = SettingItemsMarshaller.Decode(data.Reader, ch, mBrokers);
        
            ch.Free(data);
            
            Instance.SetSetting(settingItems);
            // Setting returns nothing, so the reply is an empty buffer.
            returnParameters = ch.Allocate(0);
            break;
        }
        
        case FunctionID.SETTINGS_GET_POSSIBLE_VALUES:
        {
            string? key = Ixvera.Proglibs.Ipc2.StringMarshaller.Decode(data.Reader, ch);
        
            ch.Free(data);
            
            PossibleValues possibleValues = Instance.GetPossibleValues(key);
            int possibleValuesMarshalledSize = 0;
            possibleValuesMarshalledSize += PossibleValuesMarshaller.SizeOf(possibleValues);
            returnParameters = ch.Allocate(possibleValuesMarshalledSize);
            PossibleValuesMarshaller.Encode(returnParameters.Writer, possibleValues, ch, mBrokers);
            break;
        }
        
        default:
            // An unknown id goes to Dus.Fatal and leaves the reply null.
            Ixvera.Proglibs.Dus.Dus.Fatal("Unsupported method: " + encodedFuncId, "DUS");
            break;
        }

        return returnParameters;
    }

    public void IncreaseReferenceCount() {
        ++mReferenceCount;
    }

    public int DecreaseReferenceCount(int amount) {
        // E.g. count 3 and amount 2 leave 1; the result is then checked with Dus.Assert to be
        // non-negative.
        mReferenceCount -= amount;
        Ixvera.Proglibs.Dus.Dus.Assert (mReferenceCount >= 0, "Negative reference count", "DUS");
        return mReferenceCount;
    }

    void DecreaseReferenceCountLocked(int amount) {
        mConnection.DecreaseStubReferenceCount(this, amount, typeof(ISettings));
    }

    readonly byte mModuleId;
    readonly Ixvera.Proglibs.Ipc2.ConnectionHandler mConnection;
    readonly IInterfaceBrokers mBrokers;
    int mReferenceCount = 1;
}
}
