using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;

namespace AlbeTix.Tes
{
	/// <summary>
	/// The listing part shared by the archive formats: entries by path (case and separator
	/// ignored), each with the record that the format reads its data through.
	/// </summary>
	internal abstract class TesArchiveIndexed<TRec> : TesArchiveFile
	{
		readonly List<TesBsaFileInfo> m_infos = new List<TesBsaFileInfo>();
		readonly Dictionary<string, TRec> m_recs = new Dictionary<string, TRec>(StringComparer.OrdinalIgnoreCase);

		protected abstract byte[] ReadData(Stream stream, TRec rec, int desiredLength);

		/// <summary>
		/// Forgets the entries loaded before and checks the signature at the start of the stream.
		/// </summary>
		protected BinaryReader BeginLoad(Stream stream, uint fileSignature)
		{
			Loaded = false;
			m_infos.Clear();
			m_recs.Clear();

			var reader = new BinaryReader(stream);
			var signature = reader.ReadUInt32();
			if (signature != fileSignature)
			{
				throw new TesException(TesExpMsg.BsaBadHeader, signature);
			}
			return reader;
		}

		protected string ReadName(byte[] bytes)
		{
			return TesEnc.GetString(bytes).TrimEnd('\0');
		}

		protected void AddEntry(string folder, string name, long fileSize, TRec rec)
		{
			var path = (folder.Length > 0) ? NormalizePath(folder) + Path.DirectorySeparatorChar + name : name;
			m_infos.Add(new TesBsaFileInfo { FileName = path, FileSize = fileSize });
			m_recs[NormalizePath(path)] = rec;
		}

		static string NormalizePath(string path)
		{
			return path.Replace('/', Path.DirectorySeparatorChar).Replace('\\', Path.DirectorySeparatorChar);
		}

		public override List<TesBsaFileInfo> GetFileInfoList(string wildcard = null, bool useRegex = false)
		{
			if (string.IsNullOrEmpty(wildcard))
			{
				return m_infos.ToList();
			}
			var pattern = useRegex ? wildcard : "^" + Regex.Escape(wildcard).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
			var regex = new Regex(pattern, RegexOptions.IgnoreCase);
			return m_infos.Where(info => regex.IsMatch(info.FileName)).ToList();
		}

		public override List<string> GetFileList(string wildcard = null, bool useRegex = false)
		{
			return GetFileInfoList(wildcard, useRegex).Select(info => info.FileName).ToList();
		}

		public override int GetFileCount(string wildcard = null, bool useRegex = false)
		{
			return GetFileInfoList(wildcard, useRegex).Count;
		}

		public override bool IsFileExist(string filePath)
		{
			return m_recs.ContainsKey(NormalizePath(filePath));
		}

		public override byte[] GetFileData(Stream stream, string filePath, int desiredLength = 0)
		{
			TRec rec;
			if (!m_recs.TryGetValue(NormalizePath(filePath), out rec))
			{
				throw new TesException(TesExpMsg.BsaFileNotFoundInBsa, filePath);
			}
			return ReadData(stream, rec, desiredLength);
		}

		protected static byte[] ReadExactly(BinaryReader reader, int length)
		{
			var bytes = reader.ReadBytes(length);
			if (bytes.Length != length)
			{
				throw new TesException(TesExpMsg.BsaBadEOF);
			}
			return bytes;
		}

		/// <summary>
		/// desiredLength when it is set and less than size, else size.
		/// </summary>
		protected static int WantedLength(int size, int desiredLength)
		{
			return (desiredLength > 0 && desiredLength < size) ? desiredLength : size;
		}

		/// <summary>
		/// Reads originalSize unpacked bytes, or desiredLength of them when that is less.
		/// </summary>
		protected static byte[] ReadUnpacked(Stream unpacked, int originalSize, int desiredLength)
		{
			var bytes = new byte[WantedLength(originalSize, desiredLength)];
			for (int pos = 0, count; pos < bytes.Length; pos += count)
			{
				count = unpacked.Read(bytes, pos, bytes.Length - pos);
				if (count == 0)
				{
					throw new EndOfStreamException();
				}
			}
			return bytes;
		}

		/// <summary>
		/// zlib data: the 2-byte header, then deflate.
		/// </summary>
		protected static byte[] Inflate(Stream packed, int originalSize, int desiredLength)
		{
			try
			{
				packed.Position = 2;
				using (var deflate = new DeflateStream(packed, CompressionMode.Decompress))
				{
					return ReadUnpacked(deflate, originalSize, desiredLength);
				}
			}
			catch (Exception e)
			{
				throw new TesException(TesExpMsg.BsaDeflateDecode, e);
			}
		}
	}
}
