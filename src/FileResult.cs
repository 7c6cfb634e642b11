/*
 * Writes a FileResult as its 4-byte int value and rebuilds it by casting the int read back, so
 * SizeOf is always four.
 */
using System.IO;

namespace Ixvera.IFace.Auditi {
public static class FileResultMarshaller {
    public static int SizeOf(FileResult value) {
        return sizeof (int);
    }

    public static void Encode(BinaryWriter toSend, FileResult value, Ixvera.Proglibs.Ipc2.ConnectionHandler ch) {
        toSend.Write ((int)value);
    }

    public static FileResult Decode(BinaryReader data, Ixvera.Proglibs.Ipc2.ConnectionHandler ch) {
        return (FileResult)data.ReadInt32 ();
    }
}
}
