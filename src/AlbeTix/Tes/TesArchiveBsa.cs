/*
 * Reads a bsa archive into the shared index: the 36-byte header, one record per folder, then per
 * folder its name and file records, then one NUL-ended name per file. Names are paired with file
 * records by position. LoadHeader keeps the version and the embedded-name setting in fields that
 * ReadData relies on, so LoadHeader must come first.
 */
using System.Collections.Generic;
using System.IO;

using K4os.Compression.LZ4.Streams;

namespace AlbeTix.Tes
{
	/// <summary>
	/// A bsa archive (versions 103, 104 and 105): header, folder records, file records and names.
	/// Data is zlib packed for 103/104 and an LZ4 frame for 105.
	/// </summary>
	internal class TesArchiveBsa : TesArchiveIndexed<TesArchiveBsa.FileRec>
	{
		public new const uint FileSignature = 0x00415342;	// "BSA\0"

		/// <summary>
		/// Bits of the header flags word; LoadHeader requires both name bits and refuses the Xbox
		/// 360 and XMem bits.
		/// </summary>
		const uint FlagIncludeDirNames = 0x1;
		const uint FlagIncludeFileNames = 0x2;
		const uint FlagCompressed = 0x4;
		const uint FlagXbox360 = 0x40;
		const uint FlagEmbedFileNames = 0x100;
		const uint FlagXMemCodec = 0x200;
		/// <summary>
		/// Set in a file record's size, this bit inverts the archive-wide compression flag for that
		/// one entry; it is masked off and is not part of the size.
		/// </summary>
		const uint SizeCompressToggle = 0x40000000;

		internal class FileRec
		{
			/// <summary>
			/// The size as stored: with embedded names it includes the name block, and for packed
			/// data it also includes the 4-byte original size.
			/// </summary>
			public uint Size;
			public uint Offset;
			public bool IsCompressed;
		}

		uint m_version;
		bool m_embedNames;

		public override void LoadHeader(Stream stream, bool resolveFileSize = true)
		{
			var reader = BeginLoad(stream, FileSignature);
			m_version = reader.ReadUInt32();
			if (m_version < 103 || m_version > 105)
			{
				throw new TesException(TesExpMsg.BsaUnsupportedVersion, m_version);
			}
			reader.ReadUInt32();	// header size
			var flags = reader.ReadUInt32();
			var folderCount = reader.ReadUInt32();
			var fileCount = reader.ReadUInt32();
			reader.ReadUInt32();	// total folder name length
			reader.ReadUInt32();	// total file name length
			reader.ReadUInt32();	// file flags, pad

			if ((flags & FlagXbox360) != 0)
			{
				throw new TesException(TesExpMsg.BsaUnsupportedXbox360);
			}
			if ((flags & FlagXMemCodec) != 0)
			{
				throw new TesException(TesExpMsg.BsaUnsupportedXMemCodec);
			}
			if ((flags & (FlagIncludeDirNames | FlagIncludeFileNames)) != (FlagIncludeDirNames | FlagIncludeFileNames))
			{
				throw new TesException(TesExpMsg.BsaUnsupportedFlags);
			}
			// Version 103 never has embedded names, whatever the flag says.
			m_embedNames = (m_version != 103) && ((flags & FlagEmbedFileNames) != 0);

			var folderFileCounts = new uint[folderCount];
			for (var i = 0; i < folderCount; ++i)
			{
				reader.ReadUInt64();	// hash
				folderFileCounts[i] = reader.ReadUInt32();
				// Version 105 folder records are 24 bytes and the others 16; only the file count
				// is kept.
				reader.ReadBytes((m_version == 105) ? 12 : 4);	// (pad,) offset
			}

			var folders = new List<string>();
			var recs = new List<FileRec>();
			foreach (var count in folderFileCounts)
			{
				var nameLength = reader.ReadByte();
				var folder = ReadName(reader.ReadBytes(nameLength));
				for (var i = 0; i < count; ++i)
				{
					reader.ReadUInt64();	// hash
					var size = reader.ReadUInt32();
					var rec = new FileRec();
					rec.Size = size & ~SizeCompressToggle;
					rec.Offset = reader.ReadUInt32();
					// With flags 0x7 (compressed) and the toggle bit set, the entry is stored;
					// without the compressed flag, the toggle bit makes it packed.
					rec.IsCompressed = ((flags & FlagCompressed) != 0) ^ ((size & SizeCompressToggle) != 0);
					folders.Add(folder);
					recs.Add(rec);
				}
			}

			// File names come as one NUL-ended string each, in the same order as the file records
			// read above.
			for (var i = 0; i < fileCount; ++i)
			{
				var nameBytes = new List<byte>();
				for (var b = reader.ReadByte(); b != 0; b = reader.ReadByte())
				{
					nameBytes.Add(b);
				}
				var rec = recs[i];
				long fileSize = rec.Size;
				// For packed entries, or when names are embedded, the record size is not the file
				// size, so the data start is read. The position is saved and restored because the
				// name list continues from there.
				if (resolveFileSize && (rec.IsCompressed || m_embedNames))
				{
					var pos = stream.Position;
					var nameLength = EmbeddedNameLength(reader, rec);
					stream.Position = rec.Offset + nameLength;
					// Packed data begins with the 4-byte unpacked size. For a stored entry with
					// embedded names, a 100-byte file under "sound\voice\a.lip" has Size 118 and
					// nameLength 18, which gives 100.
					fileSize = rec.IsCompressed ? reader.ReadUInt32() : rec.Size - nameLength;
					stream.Position = pos;
				}
				AddEntry(folders[i], ReadName(nameBytes.ToArray()), fileSize, rec);
			}
			Loaded = true;
		}

		/// <summary>
		/// Length of the "length byte + full path" block before an entry's data; 0 when the
		/// archive embeds no names.
		/// </summary>
		int EmbeddedNameLength(BinaryReader reader, FileRec rec)
		{
			if (!m_embedNames)
			{
				return 0;
			}
			// This seeks, so a caller that goes on reading elsewhere must restore the position.
			reader.BaseStream.Position = rec.Offset;
			// The length byte plus the path it counts.
			return reader.ReadByte() + 1;
		}

		protected override byte[] ReadData(Stream stream, FileRec rec, int desiredLength)
		{
			var reader = new BinaryReader(stream);
			var nameLength = EmbeddedNameLength(reader, rec);
			// Bytes after the name block; for packed entries this includes the 4-byte original
			// size read below, so dataLength - 4 bytes of packed data follow.
			var dataLength = (int)rec.Size - nameLength;
			stream.Position = rec.Offset + nameLength;

			if (!rec.IsCompressed)
			{
				return ReadExactly(reader, WantedLength(dataLength, desiredLength));
			}

			var originalSize = (int)reader.ReadUInt32();
			var packed = new MemoryStream(ReadExactly(reader, dataLength - 4));
			if (m_version == 105)
			{
				try
				{
					// Version 105 data is an LZ4 frame; any failure while decoding is reported as
					// an LZ4 error.
					using (var lz4 = LZ4Stream.Decode(packed))
					{
						return ReadUnpacked(lz4, originalSize, desiredLength);
					}
				}
				catch (System.Exception e)
				{
					throw new TesException(TesExpMsg.BsaLz4Decode, e);
				}
			}
			// Versions 103 and 104 use zlib.
			return Inflate(packed, originalSize, desiredLength);
		}
	}
}
