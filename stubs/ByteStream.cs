// Stand-in for Ixvera's IPC2 runtime: the buffer that holds one request or one reply.
using System.IO;

namespace Ixvera.Proglibs.Ipc2
{
    /// <summary>A <see cref="Reader"/> and a <see cref="Writer"/> over one buffer.</summary>
    public class ByteStream
    {
        readonly MemoryStream mBuffer;

        internal ByteStream(MemoryStream buffer)
        {
            mBuffer = buffer;
            Reader = new BinaryReader(buffer);
            Writer = new BinaryWriter(buffer);
        }

        /// <summary>Reads from the buffer.</summary>
        public BinaryReader Reader { get; }

        /// <summary>Writes to the buffer.</summary>
        public BinaryWriter Writer { get; }

        internal byte[] ToArray()
        {
            return mBuffer.ToArray();
        }

        internal void Release()
        {
            mBuffer.Dispose();
        }
    }
}
