/*
 * UserIdentification holds a user principal name and a host address as strings, with field-wise
 * equality, XOR hashing and a text form. UserIdentificationMarshaller writes the two strings in
 * order and reads them back in the same order. SizeOf adds both string sizes, so a buffer sized by
 * it fits what Encode writes.
 */
namespace Ixvera.IFace.Auditi {
public class UserIdentification {
    public string UserPrincipalName {get; set;} = "";
    public string HostAddress {get; set;} = "";

    public UserIdentification() {
    }

    /// <summary>
    /// Copies both string references; orig must not be null.
    /// </summary>
    public UserIdentification(UserIdentification orig) {
        UserPrincipalName = orig.UserPrincipalName;
        HostAddress = orig.HostAddress;
    }

    public override int GetHashCode() {
        // The hash uses the fields that == compares, so equal objects hash the same; null fields
        // add nothing.
        int hash = 0;
        if (UserPrincipalName != null)
        { hash ^= UserPrincipalName.GetHashCode(); }
        if (HostAddress != null)
        { hash ^= HostAddress.GetHashCode(); }
        return hash;
    }

    public override bool Equals(object? obj) {
        return obj is UserIdentification && this == (UserIdentification)obj;
    }

    public static bool operator ==(UserIdentification lhs, UserIdentification rhs) {
        bool equal = true;

        // The same instance, or two nulls, returns true before any field is touched.
        if (ReferenceEquals (lhs, rhs))
        { return true; }
        if ( (object)lhs == null || (object)rhs == null )
        { return false; }

        // String == compares contents ordinally.
        equal &= lhs.UserPrincipalName == rhs.UserPrincipalName;
        equal &= lhs.HostAddress == rhs.HostAddress;

        return equal;
    }

    public static bool operator !=(UserIdentification lhs, UserIdentification rhs) {
        return !(lhs == rhs);
    }

    public override string ToString() {
        var builder = new System.Text.StringBuilder();
        builder.Append("UserIdentification");
        // Null fields print as 'none', e.g. "UserIdentification; user_principal_name=u;
        // host_address='none'".
        if (UserPrincipalName != null) {
            builder.Append("; user_principal_name=");
            builder.Append(UserPrincipalName.ToString());
        } else {
            builder.Append("; user_principal_name='none'");
        }
        if (HostAddress != null) {
            builder.Append("; host_address=");
            builder.Append(HostAddress.ToString());
        } else {
            builder.Append("; host_address='none'");
        }
        return builder.ToString();
    }
}

public static class UserIdentificationMarshaller {
    public static int SizeOf(UserIdentification value) {
        int size = 0;
        size += Ixvera.Proglibs.Ipc2.StringMarshaller.SizeOf(value.UserPrincipalName);
        size += Ixvera.Proglibs.Ipc2.StringMarshaller.SizeOf(value.HostAddress);
        return size;
    }

    public static void Encode(System.IO.BinaryWriter toSend, UserIdentification item, Ixvera.Proglibs.Ipc2.ConnectionHandler ch, IInterfaceBrokers brokers) {
        Ixvera.Proglibs.Ipc2.StringMarshaller.Encode (toSend, item.UserPrincipalName, ch);
        Ixvera.Proglibs.Ipc2.StringMarshaller.Encode (toSend, item.HostAddress, ch);
    }

    /// <summary>
    /// Initializers run in order, so UserPrincipalName is read first, as Encode wrote it.
    /// </summary>
    public static UserIdentification Decode(System.IO.BinaryReader data, Ixvera.Proglibs.Ipc2.ConnectionHandler ch, IInterfaceBrokers brokers) {
        return new UserIdentification {
            UserPrincipalName = Ixvera.Proglibs.Ipc2.StringMarshaller.Decode(data, ch),
            HostAddress = Ixvera.Proglibs.Ipc2.StringMarshaller.Decode(data, ch),
        };
    }
}
}
