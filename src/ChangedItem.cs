/*
 * ChangedItem is a value-like record of one changed item, its new value and an EventOutcome, with
 * field-wise equality, hashing and a text form; ChangedItemMarshaller turns it into bytes and
 * back. SizeOf, Encode and Decode all visit Item, NewValue and Outcome in that one order, which is
 * the wire layout. A buffer sized by SizeOf therefore fits exactly what Encode writes, and Decode
 * reads it back field for field.
 */
namespace Ixvera.IFace.Auditi {
public class ChangedItem {
    public string Item {get; set;} = "";
    public string NewValue {get; set;} = "";
    public EventOutcome Outcome {get; set;}

    public ChangedItem() {
    }

    /// <summary>
    /// Copies each field; strings are immutable, so sharing them is enough. orig must not be null.
    /// </summary>
    public ChangedItem(ChangedItem orig) {
        Item = orig.Item;
        NewValue = orig.NewValue;
        Outcome = orig.Outcome;
    }

    public override int GetHashCode() {
        // XORs the hashes of the same three fields that == compares, so equal items always hash
        // alike; a null string adds nothing.
        int hash = 0;
        if (Item != null)
        { hash ^= Item.GetHashCode(); }
        if (NewValue != null)
        { hash ^= NewValue.GetHashCode(); }
        hash ^= Outcome.GetHashCode();
        return hash;
    }

    public override bool Equals(object? obj) {
        return obj is ChangedItem && this == (ChangedItem)obj;
    }

    public static bool operator ==(ChangedItem lhs, ChangedItem rhs) {
        bool equal = true;

        // Two nulls meet here and count as equal, so the null check below only ever sees one null
        // side.
        if (ReferenceEquals (lhs, rhs))
        { return true; }
        if ( (object)lhs == null || (object)rhs == null )
        { return false; }

        // String == compares contents ordinally, not references.
        equal &= lhs.Item == rhs.Item;
        equal &= lhs.NewValue == rhs.NewValue;
        equal &= lhs.Outcome == rhs.Outcome;

        return equal;
    }

    public static bool operator !=(ChangedItem lhs, ChangedItem rhs) {
        return !(lhs == rhs);
    }

    public override string ToString() {
        var builder = new System.Text.StringBuilder();
        builder.Append("ChangedItem");
        // Properties start as "" but can be set to null, which prints as 'none'.
        if (Item != null) {
            builder.Append("; item=");
            builder.Append(Item.ToString());
        } else {
            builder.Append("; item='none'");
        }
        if (NewValue != null) {
            builder.Append("; new_value=");
            builder.Append(NewValue.ToString());
        } else {
            builder.Append("; new_value='none'");
        }
        builder.Append("; outcome=");
        builder.Append(Outcome.ToString());
        return builder.ToString();
    }
}

public static class ChangedItemMarshaller {
    public static int SizeOf(ChangedItem value) {
        int size = 0;
        size += Ixvera.Proglibs.Ipc2.StringMarshaller.SizeOf(value.Item);
        size += Ixvera.Proglibs.Ipc2.StringMarshaller.SizeOf(value.NewValue);
        size += EventOutcomeMarshaller.SizeOf(value.Outcome);
        return size;
    }

    public static void Encode(System.IO.BinaryWriter toSend, ChangedItem item, Ixvera.Proglibs.Ipc2.ConnectionHandler ch, IInterfaceBrokers brokers) {
        Ixvera.Proglibs.Ipc2.StringMarshaller.Encode (toSend, item.Item, ch);
        Ixvera.Proglibs.Ipc2.StringMarshaller.Encode (toSend, item.NewValue, ch);
        EventOutcomeMarshaller.Encode (toSend, item.Outcome, ch);
    }

    /// <summary>
    /// Object initializers run in written order, so the fields are read in the same order Encode
    /// wrote them.
    /// </summary>
    public static ChangedItem Decode(System.IO.BinaryReader data, Ixvera.Proglibs.Ipc2.ConnectionHandler ch, IInterfaceBrokers brokers) {
        return new ChangedItem {
            Item = Ixvera.Proglibs.Ipc2.StringMarshaller.Decode(data, ch),
            NewValue = Ixvera.Proglibs.Ipc2.StringMarshaller.Decode(data, ch),
            Outcome = EventOutcomeMarshaller.Decode(data, ch),
        };
    }
}
}
