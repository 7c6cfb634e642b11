/*
 * Writes a JobStatus as its 4-byte int value and rebuilds it by casting the int read back, so
 * SizeOf is always four.
 */
using System.IO;

namespace Ixvera.IFace.Auditi {
public static class JobStatusMarshaller {
    public static int SizeOf(JobStatus value) {
        return sizeof (int);
    }

    public static void Encode(BinaryWriter toSend, JobStatus value, Ixvera.Proglibs.Ipc2.ConnectionHandler ch) {
        toSend.Write ((int)value);
    }

    public static JobStatus Decode(BinaryReader data, Ixvera.Proglibs.Ipc2.ConnectionHandler ch) {
        return (JobStatus)data.ReadInt32 ();
    }
}
}
