/*
 * Writes a ReinstallReason as its 4-byte int value and rebuilds it by casting the int read back,
 * so SizeOf returns four whatever the value.
 */
using System.IO;

namespace Ixvera.IFace.Auditi {
public static class ReinstallReasonMarshaller {
    public static int SizeOf(ReinstallReason value) {
        return sizeof (int);
    }

    public static void Encode(BinaryWriter toSend, ReinstallReason value, Ixvera.Proglibs.Ipc2.ConnectionHandler ch) {
        toSend.Write ((int)value);
    }

    public static ReinstallReason Decode(BinaryReader data, Ixvera.Proglibs.Ipc2.ConnectionHandler ch) {
        return (ReinstallReason)data.ReadInt32 ();
    }
}
}
