/*
 * Sends a list of ChangedItem as a 4-byte count followed by each item in list order, and reads it
 * back the same way.
 */
namespace Ixvera.IFace.Auditi {
public static class ChangedItemsMarshaller {
    public static int SizeOf(System.Collections.Generic.List<ChangedItem> value) {
        // The count prefix takes four bytes, so an empty list costs just those 4.
        int size = sizeof (int);
        foreach (var item in value) {
            size += ChangedItemMarshaller.SizeOf(item);
        }
        return size;
    }

    public static void Encode(System.IO.BinaryWriter toSend, System.Collections.Generic.List<ChangedItem> changedItems, Ixvera.Proglibs.Ipc2.ConnectionHandler ch, IInterfaceBrokers brokers) {
        // The count and the elements come from one copy, so the written count matches the items
        // written.
        var thisCopy = new System.Collections.Generic.List<ChangedItem>(changedItems);
        int size = thisCopy.Count;
        toSend.Write (size);
        foreach (var item in thisCopy) {
            ChangedItemMarshaller.Encode(toSend, item, ch, brokers);
        }
    }

    public static System.Collections.Generic.List<ChangedItem> Decode(System.IO.BinaryReader data, Ixvera.Proglibs.Ipc2.ConnectionHandler ch, IInterfaceBrokers brokers) {
        int size = data.ReadInt32 ();
        // A negative count is rejected with InvalidDataException; zero yields an empty list.
        if (size < 0) {
            throw new System.IO.InvalidDataException("Negative element count: " + size);
        }
        var changedItems = new System.Collections.Generic.List<ChangedItem>();

        for (int i = 0; i < size; ++i) {
            changedItems.Add (ChangedItemMarshaller.Decode(data, ch, brokers));
        }

        return changedItems;
    }
}
}
