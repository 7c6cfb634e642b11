/*
 * PossibleValues pairs a list of sub-keys with a list of value lists, where each inner list and
 * each string may be null, and gives it deep copying, structural equality and a text form.
 * PossibleValuesMarshaller sends SubKeys through SettingKeysMarshaller and then Values through
 * SettingValuesListMarshaller. The wire form is therefore a counted string list followed by a
 * counted list of counted string lists. Decoding always builds fresh lists, so a decoded Values
 * holds no null inner list.
 */
namespace Ixvera.IFace.Auditi {
public class PossibleValues {
    public System.Collections.Generic.List<string?> SubKeys {get; set;} = new System.Collections.Generic.List<string?>();
    public System.Collections.Generic.List<System.Collections.Generic.List<string?>?> Values {get; set;} = new System.Collections.Generic.List<System.Collections.Generic.List<string?>?>();

    public PossibleValues() {
    }

    /// <summary>
    /// Builds new outer and inner lists, so later changes to the lists of orig don't show here;
    /// strings and null inner entries carry over as they are. A null list in orig leaves the
    /// default empty list in place.
    /// </summary>
    public PossibleValues(PossibleValues orig) {
        if (orig.SubKeys != null) {
            SubKeys = new System.Collections.Generic.List<string?>(orig.SubKeys.Count);
            foreach(string? listItem in orig.SubKeys) {
                SubKeys.Add(listItem);
            }
        }
        if (orig.Values != null) {
            Values = new System.Collections.Generic.List<System.Collections.Generic.List<string?>?>(orig.Values.Count);
            foreach(var listItem in orig.Values) {
                if (listItem == null) {
                    Values.Add(null);
                    continue;
                }
                var newListItem = new System.Collections.Generic.List<string?>(listItem.Count);
                foreach(string? listItem1 in listItem) {
                    newListItem.Add(listItem1);
                }
                Values.Add(newListItem);
            }
        }
    }

    public override int GetHashCode() {
        // Only the two counts feed the hash; e.g. 3 sub-keys and 1 value list give 3 ^ 1 = 2.
        // Equal objects have equal counts, so this agrees with ==.
        int hash = 0;
        if (SubKeys != null)
        { hash ^= SubKeys.Count.GetHashCode(); }
        if (Values != null)
        { hash ^= Values.Count.GetHashCode(); }
        return hash;
    }

    public override bool Equals(object? obj) {
        return obj is PossibleValues && this == (PossibleValues)obj;
    }

    public static bool operator ==(PossibleValues lhs, PossibleValues rhs) {
        if (ReferenceEquals (lhs, rhs))
        { return true; }
        if ( (object)lhs == null || (object)rhs == null )
        { return false; }
        bool equal = true;
        // Both lists must be null, or both non-null, before their lengths and items are compared.
        equal &=
            (lhs.SubKeys == null && rhs.SubKeys == null) ||
            (lhs.SubKeys != null && rhs.SubKeys != null);
        if (equal && lhs.SubKeys != null)
        {
            equal &= lhs.SubKeys.Count == rhs.SubKeys.Count;
            // The loop stops at the first mismatching string, since equal is part of its
            // condition.
            for (int i = 0; equal && i < lhs.SubKeys.Count; ++i) {
                equal &= lhs.SubKeys[i] == rhs.SubKeys[i];
            }
        }
        equal &=
            (lhs.Values == null && rhs.Values == null) ||
            (lhs.Values != null && rhs.Values != null);
        if (equal && lhs.Values != null)
        {
            equal &= lhs.Values.Count == rhs.Values.Count;
            for (int i = 0; equal && i < lhs.Values.Count; ++i) {
                // Inner lists follow the same rule: both null, or both present with equal length
                // and equal strings at each position.
                equal &=
                    (lhs.Values[i] == null && rhs.Values[i] == null) ||
                    (lhs.Values[i] != null && rhs.Values[i] != null);
                if (equal && lhs.Values[i] != null)
                {
                    equal &= lhs.Values[i]!.Count == rhs.Values[i]!.Count;
                    for (int j = 0; equal && j < lhs.Values[i]!.Count; ++j) {
                        equal &= lhs.Values[i]![j] == rhs.Values[i]![j];
                    }
                }
            }
        }
        return equal;
    }

    public static bool operator !=(PossibleValues lhs, PossibleValues rhs) {
        return !(lhs == rhs);
    }

    public override string ToString() {
        var builder = new System.Text.StringBuilder();
        builder.Append("PossibleValues");
        // List.ToString gives the type name of the list, so its elements don't appear in this
        // text.
        if (SubKeys != null) {
            builder.Append("; sub_keys=");
            builder.Append(SubKeys.ToString());
        } else {
            builder.Append("; sub_keys='none'");
        }
        if (Values != null) {
            builder.Append("; values=");
            builder.Append(Values.ToString());
        } else {
            builder.Append("; values='none'");
        }
        return builder.ToString();
    }
}

public static class PossibleValuesMarshaller {
    public static int SizeOf(PossibleValues value) {
        int size = 0;
        size += SettingKeysMarshaller.SizeOf(value.SubKeys);
        size += SettingValuesListMarshaller.SizeOf(value.Values);
        return size;
    }

    /// <summary>
    /// Both lists are checked with Dus.Assert before encoding; SubKeys is written before Values,
    /// the order in which Decode reads them.
    /// </summary>
    public static void Encode(System.IO.BinaryWriter toSend, PossibleValues item, Ixvera.Proglibs.Ipc2.ConnectionHandler ch, IInterfaceBrokers brokers) {
        var subKeys = item.SubKeys;
        Ixvera.Proglibs.Dus.Dus.Assert (subKeys != null, "Marshalling error: Non-optional element 'item.SubKeys' in struct 'PossibleValues' is null!", "DUS");
        SettingKeysMarshaller.Encode (toSend, subKeys, ch, brokers);
        var values = item.Values;
        Ixvera.Proglibs.Dus.Dus.Assert (values != null, "Marshalling error: Non-optional element 'item.Values' in struct 'PossibleValues' is null!", "DUS");
        SettingValuesListMarshaller.Encode (toSend, values, ch, brokers);
    }

    public static PossibleValues Decode(System.IO.BinaryReader data, Ixvera.Proglibs.Ipc2.ConnectionHandler ch, IInterfaceBrokers brokers) {
        return new PossibleValues {
            SubKeys = SettingKeysMarshaller.Decode(data, ch, brokers),
            Values = SettingValuesListMarshaller.Decode(data, ch, brokers),
        };
    }
}
}
