/*
 * Writes a JobAction as its 4-byte int value and rebuilds it by casting the int read back, so
 * SizeOf is always four.
 */
using System.IO;

namespace Ixvera.IFace.Auditi {
public static class JobActionMarshaller {
    public static int SizeOf(JobAction value) {
        return sizeof (int);
    }

    public static void Encode(BinaryWriter toSend, JobAction value, Ixvera.Proglibs.Ipc2.ConnectionHandler ch) {
        toSend.Write ((int)value);
    }

    public static JobAction Decode(BinaryReader data, Ixvera.Proglibs.Ipc2.ConnectionHandler ch) {
        return (JobAction)data.ReadInt32 ();
    }
}
}
