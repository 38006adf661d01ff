/*
 * Reads a ba2 archive's header, record table and name table into the shared index, then reads GNRL
 * entry data on demand. LoadHeader reads the 24-byte header and one record per file in table
 * order. It then jumps to FileTablePos for the names and pairs the nth name with the nth record.
 * m_header is set by LoadHeader and later checked by ReadData to refuse DX10 data, so LoadHeader
 * must run before any data read.
 */
using System.IO;

namespace AlbeTix.Tes
{
	/// <summary>
	/// A ba2 archive: GNRL entries are read with zlib packed or stored data; DX10 entries are
	/// listed but hold textures, not sounds, so their data is not extracted.
	/// </summary>
	internal class TesArchiveBa2 : TesArchiveIndexed<TesArchiveBa2FileRec>
	{
		public new const uint FileSignature = 0x58445442;	// "BTDX"

		/// <summary>
		/// Every GNRL record and every DX10 chunk record ends with this value; CheckEndMark rejects
		/// the archive when it differs, which catches a record layout read out of step.
		/// </summary>
		const uint ChunkEndMark = 0xBAADF00D;

		TesArchiveBa2HeaderRec m_header;

		public override void LoadHeader(Stream stream, bool resolveFileSize = true)
		{
			var reader = BeginLoad(stream, FileSignature);
			m_header = new TesArchiveBa2HeaderRec();
			m_header.Signature = "BTDX";
			m_header.Version = reader.ReadUInt32();
			m_header.TypeSignature = ReadName(reader.ReadBytes(4));
			m_header.FileCount = reader.ReadUInt32();
			// Absolute stream position of the name table; it is used only after every record has
			// been read.
			m_header.FileTablePos = reader.ReadInt64();
			// A header whose FileType is None is rejected before any record is read.
			if (m_header.FileType == TesBa2FileType.None)
			{
				throw new TesException(TesExpMsg.BsaUnsupportedVersion, m_header.Version);
			}

			// Records stay in table order so the name table, read afterwards in the same order,
			// can be matched to them by index.
			var recs = new TesArchiveBa2FileRec[m_header.FileCount];
			for (var i = 0; i < recs.Length; ++i)
			{
				var rec = recs[i] = new TesArchiveBa2FileRec();
				rec.NameHash = reader.ReadUInt32();
				rec.Ext = reader.ReadUInt32();
				rec.DirHash = reader.ReadUInt32();
				// A GNRL record is 36 bytes: three 4-byte values, flags, an 8-byte offset, the
				// packed and unpacked sizes, and the end mark.
				if (m_header.FileType == TesBa2FileType.GNRL)
				{
					reader.ReadUInt32();	// flags
					rec.Offset = reader.ReadInt64();
					rec.PackedSize = reader.ReadUInt32();
					rec.Size = reader.ReadUInt32();
					CheckEndMark(reader);
					continue;
				}

				// A DX10 record has one unnamed byte, then texture fields, then NumChunks chunk
				// records of 24 bytes each.
				reader.ReadByte();
				rec.NumChunks = reader.ReadByte();
				rec.ChunkHeaderSize = reader.ReadUInt16();
				rec.Height = reader.ReadUInt16();
				rec.Width = reader.ReadUInt16();
				rec.NumMips = reader.ReadByte();
				rec.DXGIFormat = reader.ReadByte();
				rec.CubeMaps = reader.ReadUInt16();
				for (var j = 0; j < rec.NumChunks; ++j)
				{
					var chunk = new TesArchiveBa2TexChunkRec();
					chunk.Offset = reader.ReadInt64();
					chunk.PackedSize = reader.ReadUInt32();
					chunk.Size = reader.ReadUInt32();
					chunk.StartMip = reader.ReadUInt16();
					chunk.EndMip = reader.ReadUInt16();
					CheckEndMark(reader);
					rec.TexChunks.Add(chunk);
					// The entry size is the sum of its chunks' unpacked sizes.
					rec.Size += chunk.Size;
				}
			}

			// The position is absolute, so it does not matter where the record loop stopped.
			stream.Position = m_header.FileTablePos;
			foreach (var rec in recs)
			{
				rec.Name = ReadName(reader.ReadBytes(reader.ReadUInt16()));
				// For "Sound\Voice\line.xwm" sep is 11, giving folder "Sound\Voice" and name
				// "line.xwm"; with no separator sep is -1, so the folder is empty and the whole
				// name is kept.
				var sep = rec.Name.LastIndexOfAny(new char[] { '\\', '/' });
				AddEntry(rec.Name.Substring(0, System.Math.Max(sep, 0)), rec.Name.Substring(sep + 1), rec.Size, rec);
			}
			Loaded = true;
		}

		static void CheckEndMark(BinaryReader reader)
		{
			if (reader.ReadUInt32() != ChunkEndMark)
			{
				throw new TesException(TesExpMsg.BsaBadRecordOrder);
			}
		}

		protected override byte[] ReadData(Stream stream, TesArchiveBa2FileRec rec, int desiredLength)
		{
			// Only GNRL data is extracted; asking for an entry of a DX10 archive throws.
			if (m_header.FileType != TesBa2FileType.GNRL)
			{
				throw new TesException(TesExpMsg.BsaReadError);
			}
			var reader = new BinaryReader(stream);
			stream.Position = rec.Offset;
			if (!rec.IsCompressed)
			{
				// Stored data is read straight from the offset, cut to desiredLength when that is
				// smaller.
				return ReadExactly(reader, WantedLength((int)rec.Size, desiredLength));
			}
			// Packed data is read whole (PackedSize bytes), then inflated past its 2-byte zlib
			// header to at most Size bytes.
			return Inflate(new MemoryStream(ReadExactly(reader, (int)rec.PackedSize)), (int)rec.Size, desiredLength);
		}
	}
}
