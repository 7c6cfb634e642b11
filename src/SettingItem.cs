/*
 * SettingItem holds one key and its string value, with field-wise equality, XOR hashing and a text
 * form. SettingItemMarshaller writes Key then Value as two strings and reads them back in that
 * same order. SizeOf sums the two string sizes, so a buffer sized by it matches what Encode
 * writes.
 */
namespace Ixvera.IFace.Auditi {
public class SettingItem {
    public string Key {get; set;} = "";
    public string Value {get; set;} = "";

    public SettingItem() {
    }

    /// <summary>
    /// Copies both string references; orig must not be null.
    /// </summary>
    public SettingItem(SettingItem orig) {
        Key = orig.Key;
        Value = orig.Value;
    }

    public override int GetHashCode() {
        // Uses the same fields as ==, so equal items hash alike; e.g. Key "a" with Value "a" XORs
        // to 0.
        int hash = 0;
        if (Key != null)
        { hash ^= Key.GetHashCode(); }
        if (Value != null)
        { hash ^= Value.GetHashCode(); }
        return hash;
    }

    public override bool Equals(object? obj) {
        return obj is SettingItem && this == (SettingItem)obj;
    }

    public static bool operator ==(SettingItem lhs, SettingItem rhs) {
        bool equal = true;

        // Handles the same instance and the both-null case before any field is read.
        if (ReferenceEquals (lhs, rhs))
        { return true; }
        if ( (object)lhs == null || (object)rhs == null )
        { return false; }

        equal &= lhs.Key == rhs.Key;
        equal &= lhs.Value == rhs.Value;

        return equal;
    }

    public static bool operator !=(SettingItem lhs, SettingItem rhs) {
        return !(lhs == rhs);
    }

    public override string ToString() {
        var builder = new System.Text.StringBuilder();
        builder.Append("SettingItem");
        // A null field prints as 'none', e.g. "SettingItem; key=k; value='none'".
        if (Key != null) {
            builder.Append("; key=");
            builder.Append(Key.ToString());
        } else {
            builder.Append("; key='none'");
        }
        if (Value != null) {
            builder.Append("; value=");
            builder.Append(Value.ToString());
        } else {
            builder.Append("; value='none'");
        }
        return builder.ToString();
    }
}

public static class SettingItemMarshaller {
    public static int SizeOf(SettingItem value) {
        int size = 0;
        size += Ixvera.Proglibs.Ipc2.StringMarshaller.SizeOf(value.Key);
        size += Ixvera.Proglibs.Ipc2.StringMarshaller.SizeOf(value.Value);
        return size;
    }

    public static void Encode(System.IO.BinaryWriter toSend, SettingItem item, Ixvera.Proglibs.Ipc2.ConnectionHandler ch, IInterfaceBrokers brokers) {
        Ixvera.Proglibs.Ipc2.StringMarshaller.Encode (toSend, item.Key, ch);
        Ixvera.Proglibs.Ipc2.StringMarshaller.Encode (toSend, item.Value, ch);
    }

    /// <summary>
    /// Initializers run in order, so Key is read before Value, as Encode wrote them.
    /// </summary>
    public static SettingItem Decode(System.IO.BinaryReader data, Ixvera.Proglibs.Ipc2.ConnectionHandler ch, IInterfaceBrokers brokers) {
        return new SettingItem {
            Key = Ixvera.Proglibs.Ipc2.StringMarshaller.Decode(data, ch),
            Value = Ixvera.Proglibs.Ipc2.StringMarshaller.Decode(data, ch),
        };
    }
}
}
