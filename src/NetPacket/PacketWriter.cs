using System.IO;

namespace NetPacket
{
    /// <summary>
    /// A request being written: MessageBridge fills the body through Writer.
    /// </summary>
    public class PacketWriter : IPacket
    {
        /// <summary>
        /// Kept so the request can report which code it carries; the body holds only bytes written
        /// through Writer.
        /// </summary>
        private readonly NetCode_C mCode;
        private readonly MemoryStream mStream = new MemoryStream();

        public PacketWriter(NetCode_C code)
        {
            mCode = code;
            Writer = new BinaryWriter(mStream);
        }

        public BinaryWriter Writer { get; private set; }

        public NetCode_C Code
        {
            get { return mCode; }
        }

        public byte[] GetBody()
        {
            // BinaryWriter may still hold buffered bytes, so flush before copying the stream.
            Writer.Flush();
            // ToArray returns a new array each call, so it can be called repeatedly and later
            // writes still append to the body.
            return mStream.ToArray();
        }
    }
}
