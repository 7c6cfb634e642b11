// Stand-in for Ixvera's IPC2 runtime: the marshallers of the basic types.
using System.IO;
using System.Text;

namespace Ixvera.Proglibs.Ipc2
{
    /// <summary>Marshals an int as four bytes.</summary>
    public static class IntMarshaller
    {
        public static void Encode(BinaryWriter toSend, int value, ConnectionHandler ch)
        {
            toSend.Write(value);
        }

        public static int Decode(BinaryReader data, ConnectionHandler ch)
        {
            return data.ReadInt32();
        }
    }

    /// <summary>Marshals a byte as one byte.</summary>
    public static class ByteMarshaller
    {
        public static void Encode(BinaryWriter toSend, byte value, ConnectionHandler ch)
        {
            toSend.Write(value);
        }

        public static byte Decode(BinaryReader data, ConnectionHandler ch)
        {
            return data.ReadByte();
        }
    }

    /// <summary>Marshals a string as its UTF-8 byte count (-1 for null) and its bytes.</summary>
    public static class StringMarshaller
    {
        public static int SizeOf(string value)
        {
            return sizeof(int) + (value == null ? 0 : Encoding.UTF8.GetByteCount(value));
        }

        public static void Encode(BinaryWriter toSend, string value, ConnectionHandler ch)
        {
            if (value == null)
            {
                toSend.Write(-1);
                return;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            toSend.Write(bytes.Length);
            toSend.Write(bytes);
        }

        public static string Decode(BinaryReader data, ConnectionHandler ch)
        {
            int length = data.ReadInt32();
            return length < 0 ? null : Encoding.UTF8.GetString(data.ReadBytes(length));
        }
    }
}
