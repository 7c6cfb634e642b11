/*
 * Job carries three strings, an id, a name and an owner, with field-wise equality, XOR hashing and
 * a readable text form; JobMarshaller writes them as three consecutive strings. SizeOf, Encode and
 * Decode walk Id, Name and Owner in the same order, and that order is the wire layout. Changing it
 * in one method and not the others shifts every field on decode.
 */
namespace Ixvera.IFace.Auditi {
public class Job {
    public string Id {get; set;} = "";
    public string Name {get; set;} = "";
    public string Owner {get; set;} = "";

    public Job() {
    }

    /// <summary>
    /// Copies the three string references; strings are immutable, so the copy stays independent.
    /// orig must not be null.
    /// </summary>
    public Job(Job orig) {
        Id = orig.Id;
        Name = orig.Name;
        Owner = orig.Owner;
    }

    public override int GetHashCode() {
        // The hash uses the same fields as ==, keeping the hashes of equal jobs equal; a null
        // field contributes nothing.
        int hash = 0;
        if (Id != null)
        { hash ^= Id.GetHashCode(); }
        if (Name != null)
        { hash ^= Name.GetHashCode(); }
        if (Owner != null)
        { hash ^= Owner.GetHashCode(); }
        return hash;
    }

    public override bool Equals(object? obj) {
        return obj is Job && this == (Job)obj;
    }

    public static bool operator ==(Job lhs, Job rhs) {
        bool equal = true;

        // Catches the same instance and the both-null case before any field is read.
        if (ReferenceEquals (lhs, rhs))
        { return true; }
        if ( (object)lhs == null || (object)rhs == null )
        { return false; }

        // Strings compare by content, ordinally.
        equal &= lhs.Id == rhs.Id;
        equal &= lhs.Name == rhs.Name;
        equal &= lhs.Owner == rhs.Owner;

        return equal;
    }

    public static bool operator !=(Job lhs, Job rhs) {
        return !(lhs == rhs);
    }

    /// <summary>
    /// A null field prints as 'none'; e.g. Id "7", Name null and Owner "x" give "Job; id=7;
    /// name='none'; owner=x".
    /// </summary>
    public override string ToString() {
        var builder = new System.Text.StringBuilder();
        builder.Append("Job");
        if (Id != null) {
            builder.Append("; id=");
            builder.Append(Id.ToString());
        } else {
            builder.Append("; id='none'");
        }
        if (Name != null) {
            builder.Append("; name=");
            builder.Append(Name.ToString());
        } else {
            builder.Append("; name='none'");
        }
        if (Owner != null) {
            builder.Append("; owner=");
            builder.Append(Owner.ToString());
        } else {
            builder.Append("; owner='none'");
        }
        return builder.ToString();
    }
}

public static class JobMarshaller {
    public static int SizeOf(Job value) {
        int size = 0;
        size += Ixvera.Proglibs.Ipc2.StringMarshaller.SizeOf(value.Id);
        size += Ixvera.Proglibs.Ipc2.StringMarshaller.SizeOf(value.Name);
        size += Ixvera.Proglibs.Ipc2.StringMarshaller.SizeOf(value.Owner);
        return size;
    }

    public static void Encode(System.IO.BinaryWriter toSend, Job item, Ixvera.Proglibs.Ipc2.ConnectionHandler ch, IInterfaceBrokers brokers) {
        Ixvera.Proglibs.Ipc2.StringMarshaller.Encode (toSend, item.Id, ch);
        Ixvera.Proglibs.Ipc2.StringMarshaller.Encode (toSend, item.Name, ch);
        Ixvera.Proglibs.Ipc2.StringMarshaller.Encode (toSend, item.Owner, ch);
    }

    /// <summary>
    /// Initializers run top to bottom, matching the order in which Encode wrote the strings.
    /// </summary>
    public static Job Decode(System.IO.BinaryReader data, Ixvera.Proglibs.Ipc2.ConnectionHandler ch, IInterfaceBrokers brokers) {
        return new Job {
            Id = Ixvera.Proglibs.Ipc2.StringMarshaller.Decode(data, ch),
            Name = Ixvera.Proglibs.Ipc2.StringMarshaller.Decode(data, ch),
            Owner = Ixvera.Proglibs.Ipc2.StringMarshaller.Decode(data, ch),
        };
    }
}
}
