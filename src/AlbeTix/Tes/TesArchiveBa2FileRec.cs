/*
 * A plain record for one archive entry: its name, hashes, offset and sizes, plus image fields
 * (height, width, mip count, format, cube maps) and a list of chunk records.
 */
using System.Collections.Generic;

namespace AlbeTix.Tes {
    internal class TesArchiveBa2FileRec {
        public string Name { get; set; }
        public uint NameHash { get; set; }
        public uint Ext { get; set; }
        public uint DirHash { get; set; }
        public long Offset { get; set; }
        public uint PackedSize { get; set; }
        public uint Size { get; set; }
        /// <summary>
        /// A zero PackedSize means the entry is stored uncompressed, and any nonzero value marks it
        /// compressed.
        /// </summary>
        public bool IsCompressed { get { return (PackedSize != 0); } }

        public byte NumChunks { get; set; }
        public ushort ChunkHeaderSize { get; set; }
        public ushort Height { get; set; }
        public ushort Width { get; set; }
        public byte NumMips { get; set; }
        public byte DXGIFormat { get; set; }
        public ushort CubeMaps { get; set; }
        public List<TesArchiveBa2TexChunkRec> TexChunks { get; set; }

        /// <summary>
        /// Name starts empty and TexChunks starts as an empty list, so chunks can be appended
        /// without a null check.
        /// </summary>
        public TesArchiveBa2FileRec() {
            Name = "";
            TexChunks = new List<TesArchiveBa2TexChunkRec>();
        }
    }
}
