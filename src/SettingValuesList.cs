/*
 * Sends a list of string lists as a 4-byte outer count followed by each inner list in the counted
 * form of SettingValuesMarshaller, and decodes by the same nesting.
 */
namespace Ixvera.IFace.Auditi {
public static class SettingValuesListMarshaller {
    public static int SizeOf(System.Collections.Generic.List<System.Collections.Generic.List<string?>?> value) {
        // E.g. [["a"], []] takes 4 + (4 + size of "a") + 4 bytes.
        int size = sizeof (int);
        foreach (var item in value) {
            size += SettingValuesMarshaller.SizeOf(item!);
        }
        return size;
    }

    public static void Encode(System.IO.BinaryWriter toSend, System.Collections.Generic.List<System.Collections.Generic.List<string?>?> settingValuesList, Ixvera.Proglibs.Ipc2.ConnectionHandler ch, IInterfaceBrokers brokers) {
        var thisCopy = new System.Collections.Generic.List<System.Collections.Generic.List<string?>?>(settingValuesList);
        int size = thisCopy.Count;
        toSend.Write (size);
        foreach (var item in thisCopy) {
            // Each inner list goes through SettingValuesMarshaller, which writes its own count
            // before its strings.
            SettingValuesMarshaller.Encode(toSend, item!, ch, brokers);
        }
    }

    public static System.Collections.Generic.List<System.Collections.Generic.List<string?>?> Decode(System.IO.BinaryReader data, Ixvera.Proglibs.Ipc2.ConnectionHandler ch, IInterfaceBrokers brokers) {
        int size = data.ReadInt32 ();
        if (size < 0) {
            throw new System.IO.InvalidDataException("Negative element count: " + size);
        }
        var settingValuesList = new System.Collections.Generic.List<System.Collections.Generic.List<string?>?>();

        for (int i = 0; i < size; ++i) {
            // Each inner list decodes as a new list, so the result never holds null entries.
            settingValuesList.Add (SettingValuesMarshaller.Decode(data, ch, brokers));
        }

        return settingValuesList;
    }
}
}
