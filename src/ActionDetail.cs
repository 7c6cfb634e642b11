/*
 * Writes an ActionDetail as its 4-byte int value with BinaryWriter and rebuilds it by casting the
 * int read back, so SizeOf is four for every value.
 */
using System.IO;

namespace Ixvera.IFace.Auditi {
public static class ActionDetailMarshaller {
    public static int SizeOf(ActionDetail value) {
        return sizeof (int);
    }

    public static void Encode(BinaryWriter toSend, ActionDetail value, Ixvera.Proglibs.Ipc2.ConnectionHandler ch) {
        toSend.Write ((int)value);
    }

    public static ActionDetail Decode(BinaryReader data, Ixvera.Proglibs.Ipc2.ConnectionHandler ch) {
        return (ActionDetail)data.ReadInt32 ();
    }
}
}
