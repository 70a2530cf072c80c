// Stand-in for Xbox LIVE networking's packets (Microsoft.Xna.Framework.Net): a writer and a reader
// of the values a packet carries. There is no network play; a reader reads what a writer wrote.
using System.IO;

namespace Microsoft.Xna.Framework.Net
{
    public class PacketWriter : BinaryWriter
    {
        public PacketWriter() : base(new MemoryStream()) { }

        internal byte[] ToArray() { return ((MemoryStream)BaseStream).ToArray(); }
    }

    public class PacketReader : BinaryReader
    {
        internal PacketReader(PacketWriter written) : base(new MemoryStream(written.ToArray())) { }
    }
}
