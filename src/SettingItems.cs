/*
 * Sends a list of SettingItem as a 4-byte count followed by each item in order, and reads back the
 * count and then that many items.
 */
namespace Ixvera.IFace.Auditi {
public static class SettingItemsMarshaller {
    public static int SizeOf(System.Collections.Generic.List<SettingItem> value) {
        // The count prefix takes four bytes, so an empty list encodes to exactly 4.
        int size = sizeof (int);
        foreach (var item in value) {
            size += SettingItemMarshaller.SizeOf(item);
        }
        return size;
    }

    public static void Encode(System.IO.BinaryWriter toSend, System.Collections.Generic.List<SettingItem> settingItems, Ixvera.Proglibs.Ipc2.ConnectionHandler ch, IInterfaceBrokers brokers) {
        // The count and the elements come from one copy, so the written count matches the items
        // that follow.
        var thisCopy = new System.Collections.Generic.List<SettingItem>(settingItems);
        int size = thisCopy.Count;
        toSend.Write (size);
        foreach (var item in thisCopy) {
            SettingItemMarshaller.Encode(toSend, item, ch, brokers);
        }
    }

    public static System.Collections.Generic.List<SettingItem> Decode(System.IO.BinaryReader data, Ixvera.Proglibs.Ipc2.ConnectionHandler ch, IInterfaceBrokers brokers) {
        int size = data.ReadInt32 ();
        // A negative count throws InvalidDataException; zero gives an empty list.
        if (size < 0) {
            throw new System.IO.InvalidDataException("Negative element count: " + size);
        }
        var settingItems = new System.Collections.Generic.List<SettingItem>();

        for (int i = 0; i < size; ++i) {
            settingItems.Add (SettingItemMarshaller.Decode(data, ch, brokers));
        }

        return settingItems;
    }
}
}
