/*
 * Builds bsa and ba2 byte images for the reader tests. Bsa first encodes each entry's data block:
 * an optional embedded path, then either the stored bytes or a 4-byte size plus zlib or LZ4 data.
 * It computes where data starts from the sizes of everything before it. It then writes the header,
 * folder records, folder names with file records, the name list and the data blocks, in that
 * order. Ba2 writes the header, 36-byte records, the data and then the name table, and both fill
 * hash fields with zero.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using K4os.Compression.LZ4.Streams;

namespace YakitoriAudioConverter.Tests
{
    /// <summary>
    /// Writes small .bsa (103/104/105) and .ba2 (GNRL) archives for the reader's tests.
    /// </summary>
    public static class ArchiveWriter
    {
        public class Entry
        {
            public string Folder;
            public string Name;
            public byte[] Data;
            /// <summary>Sets the size bit that inverts the archive's compression flag.</summary>
            public bool Toggle;
        }

        public static Entry E(string folder, string name, byte[] data, bool toggle = false)
        {
            return new Entry { Folder = folder, Name = name, Data = data, Toggle = toggle };
        }

        public static byte[] Zlib(byte[] data)
        {
            var ms = new MemoryStream();
            // Two zlib header bytes, which the reader's Inflate skips before deflating.
            ms.WriteByte(0x78);
            ms.WriteByte(0x9C);
            // leaveOpen keeps ms usable after the deflater is disposed, which flushes its last
            // block.
            using (var deflate = new DeflateStream(ms, CompressionMode.Compress, true))
            {
                deflate.Write(data, 0, data.Length);
            }
            return ms.ToArray();
        }

        static byte[] Lz4(byte[] data)
        {
            var ms = new MemoryStream();
            // Disposing the encoder finishes the frame; leaveOpen keeps ms available for ToArray.
            using (var lz4 = LZ4Stream.Encode(ms, null, true))
            {
                lz4.Write(data, 0, data.Length);
            }
            return ms.ToArray();
        }

        public static byte[] Bsa(uint version, uint flags, params Entry[] entries)
        {
            // Folders come in order of first appearance. ordered groups entries by folder so that
            // data blocks, file records and names share one order, which the reader pairs by
            // index.
            var folders = entries.Select(e => e.Folder).Distinct().ToList();
            var ordered = folders.SelectMany(f => entries.Where(e => e.Folder == f)).ToList();
            var nameBlock = ordered.Sum(e => e.Name.Length + 1);
            var folderRecSize = (version == 105) ? 24 : 16;
            // Data starts after the 36-byte header, the folder records, each folder's length byte,
            // name and NUL plus 16 bytes per file record, and the name list. For the first test's
            // three entries: 36 + 32 + 54 + 26 + 29 = 177.
            long offset = 36 + folders.Count * folderRecSize
                + folders.Sum(f => f.Length + 2 + 16 * entries.Count(e => e.Folder == f)) + nameBlock;

            var blobs = new List<byte[]>();
            foreach (var e in ordered)
            {
                var blob = new MemoryStream();
                var w = new BinaryWriter(blob);
                // The same rule as the reader: version 103 gets no embedded names.
                if ((flags & 0x100) != 0 && version != 103)
                {
                    var path = Encoding.ASCII.GetBytes(e.Folder + "\\" + e.Name);
                    w.Write((byte)path.Length);
                    w.Write(path);
                }
                // An entry is packed when the compression flag and its toggle differ.
                if (((flags & 0x4) != 0) ^ e.Toggle)
                {
                    w.Write((uint)e.Data.Length);
                    w.Write(version == 105 ? Lz4(e.Data) : Zlib(e.Data));
                }
                else
                {
                    w.Write(e.Data);
                }
                blobs.Add(blob.ToArray());
            }

            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms);
            bw.Write(Encoding.ASCII.GetBytes("BSA\0"));
            bw.Write(version);
            bw.Write(36u);
            bw.Write(flags);
            bw.Write((uint)folders.Count);
            bw.Write((uint)ordered.Count);
            // The total folder name length counts each name's NUL; the total file name length is
            // the size of the name list.
            bw.Write((uint)folders.Sum(f => f.Length + 1));
            bw.Write((uint)nameBlock);
            bw.Write(0u);
            foreach (var f in folders)
            {
                bw.Write(0ul);
                bw.Write((uint)entries.Count(e => e.Folder == f));
                // Version 105 folder records carry 12 bytes after the count, the others 4.
                if (version == 105) { bw.Write(0u); bw.Write(0ul); } else { bw.Write(0u); }
            }
            var index = 0;
            foreach (var f in folders)
            {
                // The length byte counts the trailing NUL.
                bw.Write((byte)(f.Length + 1));
                bw.Write(Encoding.ASCII.GetBytes(f + "\0"));
                foreach (var e in entries.Where(x => x.Folder == f))
                {
                    bw.Write(0ul);
                    // The record size is the whole data block, including the name block and the
                    // original-size word, with the toggle bit ORed in.
                    bw.Write((uint)blobs[index].Length | (e.Toggle ? 0x40000000u : 0u));
                    bw.Write((uint)offset);
                    offset += blobs[index++].Length;
                }
            }
            foreach (var e in ordered)
            {
                bw.Write(Encoding.ASCII.GetBytes(e.Name + "\0"));
            }
            foreach (var blob in blobs)
            {
                bw.Write(blob);
            }
            return ms.ToArray();
        }

        /// <summary>
        /// A GNRL ba2; entries with Toggle set are stored packed.
        /// </summary>
        public static byte[] Ba2(params Entry[] entries)
        {
            var blobs = entries.Select(e => e.Toggle ? Zlib(e.Data) : e.Data).ToList();
            // A 24-byte header plus one 36-byte record per entry.
            long offset = 24 + 36 * entries.Length;
            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms);
            bw.Write(Encoding.ASCII.GetBytes("BTDX"));
            bw.Write(1u);
            bw.Write(Encoding.ASCII.GetBytes("GNRL"));
            bw.Write((uint)entries.Length);
            // The name table position: after the records and all the data.
            bw.Write(offset + blobs.Sum(b => (long)b.Length));
            for (var i = 0; i < entries.Length; ++i)
            {
                bw.Write(0u);
                // The extension without its dot, NUL padded to 4 bytes, such as "xwm\0" for
                // "line.xwm".
                bw.Write(Encoding.ASCII.GetBytes(Path.GetExtension(entries[i].Name).Substring(1).PadRight(4, '\0')));
                bw.Write(0u);
                bw.Write(0u);
                bw.Write(offset);
                // Stored entries get a packed size of 0.
                bw.Write(entries[i].Toggle ? (uint)blobs[i].Length : 0u);
                bw.Write((uint)entries[i].Data.Length);
                // The end mark the reader checks after each record.
                bw.Write(0xBAADF00Du);
                offset += blobs[i].Length;
            }
            foreach (var blob in blobs)
            {
                bw.Write(blob);
            }
            foreach (var e in entries)
            {
                // Each name is a 2-byte length followed by the full path, with no NUL.
                var name = Encoding.ASCII.GetBytes(e.Folder + "\\" + e.Name);
                bw.Write((ushort)name.Length);
                bw.Write(name);
            }
            return ms.ToArray();
        }
    }
}
