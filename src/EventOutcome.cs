/*
 * Writes an EventOutcome as its 4-byte int value and rebuilds it by casting the int read back, so
 * SizeOf returns four whatever the value.
 */
using System.IO;

namespace Ixvera.IFace.Auditi {
public static class EventOutcomeMarshaller {
    public static int SizeOf(EventOutcome value) {
        return sizeof (int);
    }

    public static void Encode(BinaryWriter toSend, EventOutcome value, Ixvera.Proglibs.Ipc2.ConnectionHandler ch) {
        toSend.Write ((int)value);
    }

    public static EventOutcome Decode(BinaryReader data, Ixvera.Proglibs.Ipc2.ConnectionHandler ch) {
        return (EventOutcome)data.ReadInt32 ();
    }
}
}
