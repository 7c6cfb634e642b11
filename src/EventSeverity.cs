/*
 * Writes an EventSeverity as its 4-byte int value and rebuilds it by casting the int read back, so
 * SizeOf returns four whatever the value.
 */
using System.IO;

namespace Ixvera.IFace.Auditi {
public static class EventSeverityMarshaller {
    public static int SizeOf(EventSeverity value) {
        return sizeof (int);
    }

    public static void Encode(BinaryWriter toSend, EventSeverity value, Ixvera.Proglibs.Ipc2.ConnectionHandler ch) {
        toSend.Write ((int)value);
    }

    public static EventSeverity Decode(BinaryReader data, Ixvera.Proglibs.Ipc2.ConnectionHandler ch) {
        return (EventSeverity)data.ReadInt32 ();
    }
}
}
