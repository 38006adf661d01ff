/*
 * Describes one chunk of a texture entry: its offset, packed and unpacked sizes, and the first and
 * last mip levels it holds.
 */
namespace AlbeTix.Tes {
    internal class TesArchiveBa2TexChunkRec {
        public long Offset { get; set; }
        public uint PackedSize { get; set; }
        public uint Size { get; set; }
        public bool IsCompressed { get { return (PackedSize != 0); } }
        public ushort StartMip { get; set; }
        public ushort EndMip { get; set; }
    }
}
