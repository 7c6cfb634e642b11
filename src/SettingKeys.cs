/*
 * Sends a list of possibly-null strings as a 4-byte count followed by each string through
 * StringMarshaller, and reads back the count and then that many strings.
 */
namespace Ixvera.IFace.Auditi {
public static class SettingKeysMarshaller {
    public static int SizeOf(System.Collections.Generic.List<string?> value) {
        int size = sizeof (int);
        foreach (var item in value) {
            // The ! only silences the nullable warning; a null entry still reaches
            // StringMarshaller.SizeOf.
            size += Ixvera.Proglibs.Ipc2.StringMarshaller.SizeOf(item!);
        }
        return size;
    }

    public static void Encode(System.IO.BinaryWriter toSend, System.Collections.Generic.List<string?> settingKeys, Ixvera.Proglibs.Ipc2.ConnectionHandler ch, IInterfaceBrokers brokers) {
        // The count and the strings are taken from one copy of the list.
        var thisCopy = new System.Collections.Generic.List<string?>(settingKeys);
        int size = thisCopy.Count;
        toSend.Write (size);
        foreach (var item in thisCopy) {
            Ixvera.Proglibs.Ipc2.StringMarshaller.Encode(toSend, item, ch);
        }
    }

    public static System.Collections.Generic.List<string?> Decode(System.IO.BinaryReader data, Ixvera.Proglibs.Ipc2.ConnectionHandler ch, IInterfaceBrokers brokers) {
        int size = data.ReadInt32 ();
        // A negative count throws InvalidDataException; zero gives an empty list.
        if (size < 0) {
            throw new System.IO.InvalidDataException("Negative element count: " + size);
        }
        var settingKeys = new System.Collections.Generic.List<string?>();

        for (int i = 0; i < size; ++i) {
            settingKeys.Add (Ixvera.Proglibs.Ipc2.StringMarshaller.Decode(data, ch));
        }

        return settingKeys;
    }
}
}
