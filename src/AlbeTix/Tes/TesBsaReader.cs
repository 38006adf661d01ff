/*
 * Opens an archive file, picks the bsa or ba2 reader by its first four bytes, and keeps that
 * reader's index in memory. LoadHeader must succeed before any other instance method, since it
 * sets both the archive and the path. Every read goes through ReadArchive, which turns stream and
 * decode failures into TesException.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace AlbeTix.Tes
{
	/// <summary>
	/// Reads the sounds inside a .bsa or .ba2 archive: LoadHeader picks the format by the
	/// signature and reads the file table; the data methods open the archive for each call.
	/// </summary>
	public class TesBsaReader
	{
		string m_path;
		TesArchiveFile m_archive;

		public static bool IsBsaExtension(string path)
		{
			var ext = Path.GetExtension(path);
			return ext.Equals(".bsa", StringComparison.OrdinalIgnoreCase) || ext.Equals(".ba2", StringComparison.OrdinalIgnoreCase);
		}

		public void LoadHeader(string path, bool resolveFileSize = true)
		{
			using (var stream = OpenRead(path))
			{
				ReadArchive(() => {
					var signature = new BinaryReader(stream).ReadUInt32();
					// Rewind so the chosen archive's LoadHeader reads and checks the signature
					// again.
					stream.Position = 0;
					if (signature == TesArchiveBsa.FileSignature)
						m_archive = new TesArchiveBsa();
					else if (signature == TesArchiveBa2.FileSignature)
						m_archive = new TesArchiveBa2();
					else
						throw new TesException(TesExpMsg.BsaBadHeader, signature);
					m_archive.LoadHeader(stream, resolveFileSize);
					// ReadArchive needs a return value; this one is unused.
					return 0;
				});
			}
			// The path is kept only after a successful load; GetFileData reopens it for each read.
			m_path = path;
		}

		public List<TesBsaFileInfo> GetFileInfoList(string wildcard = null, bool useRegex = false)
		{
			return m_archive.GetFileInfoList(wildcard, useRegex);
		}

		public bool IsFileExist(string filePath)
		{
			return m_archive.IsFileExist(filePath);
		}

		public byte[] GetFileData(string filePath, int desiredLength)
		{
			using (var stream = OpenRead(m_path))
			{
				return ReadArchive(() => m_archive.GetFileData(stream, filePath, desiredLength));
			}
		}

		public void ExtractFileData(string filePath, string outPath)
		{
			// A desiredLength of 0 reads the whole entry.
			File.WriteAllBytes(outPath, GetFileData(filePath, 0));
		}

		static FileStream OpenRead(string path)
		{
			// ReadWrite sharing lets the file be read while other handles have it open for
			// writing.
			return new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
		}

		static T ReadArchive<T>(Func<T> read)
		{
			try
			{
				return read();
			}
			catch (EndOfStreamException e)
			{
				// A truncated archive, such as a file cut inside the folder records, surfaces as
				// BsaBadEOF.
				throw new TesException(TesExpMsg.BsaBadEOF, e);
			}
			catch (TesException)
			{
				// A TesException from the archive code passes through unchanged, so its own
				// message is kept.
				throw;
			}
			catch (Exception e)
			{
				throw new TesException(TesExpMsg.BsaReadError, e);
			}
		}
	}
}
