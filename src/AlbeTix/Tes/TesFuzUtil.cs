using System;
using System.IO;

namespace AlbeTix.Tes
{
	/// <summary>
	/// A fuz file is laid out as "FUZE", then 1, then the lip length (each a little-endian uint32),
	/// then the lip bytes, then the xwm data up to the end of the file.
	/// </summary>
	public class TesFuzUtil
	{
		/// <summary>
		/// FUZ fixed header length (without lip data)
		/// </summary>
		public const int HeaderLength = 12;

		/// <summary>
		/// Fuz HeaderSignature
		/// </summary>
		const uint HeaderSignature = 0x455A5546;    // "FUZE"

		/// <summary>
		/// Fuz HeaderSignature2
		/// </summary>
		const uint HeaderSignature2 = 0x00000001;   // "\x01\x00\x00\x00"


		private class TesFuzFileInfo
		{
			public int LipLength { get; set; }
			public long XwmOffset { get; set; }

			public TesFuzFileInfo()
			{
			}
		}

		/// <summary>
		/// Copy stream
		/// </summary>
		/// <param name="src">Source stream</param>
		/// <param name="dest">Write destination stream</param>
		/// <param name="length">Length</param>
		private static void CopyStream(Stream src, Stream dest, int length)
		{
			// Copies exactly length bytes; if a Read returns fewer bytes than asked for, it throws
			// as a truncated file.
			int BufLen = 32767;
			byte[] buf = new byte[BufLen];
			int count = length / BufLen;
			int rem = length % BufLen;

			for (int i = 0; i < count; ++i)
			{
				if (src.Read(buf, 0, BufLen) != BufLen)
				{
					throw new TesException(TesExpMsg.FuzBadEOF);
				}
				dest.Write(buf, 0, BufLen);
			}

			if (rem > 0)
			{
				if (src.Read(buf, 0, rem) != rem)
				{
					throw new TesException(TesExpMsg.FuzBadEOF);
				}
				dest.Write(buf, 0, rem);
			}
		}

		/// <summary>
		/// Create a FUZ file from lip and xwm files.
		/// </summary>
		/// <param name="fuzPath">fuz file path</param>
		/// <param name="xwmPath">xwm file path</param>
		/// <param name="lipPath">lip file path(Set null, if there is no Lip data.)</param>
		public static void CreateFuz(string fuzPath, string xwmPath, string lipPath = null)
		{
			if (string.IsNullOrEmpty(fuzPath)) {
				throw new ArgumentNullException("fuzPath");
			}
			if (string.IsNullOrEmpty(xwmPath)) {
				throw new ArgumentNullException("xwmPath");
			}

			// Declared outside the try so that finally can dispose it on every path.
			FileStream lipStream = null;

			try {
				using (FileStream fsFuz = new FileStream(fuzPath, FileMode.Create, FileAccess.Write, FileShare.Read)) {
					using (FileStream fsXwm = new FileStream(xwmPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) {
						if (!string.IsNullOrEmpty(lipPath))
						{
							lipStream = new FileStream(lipPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
						}

						// The lip stream is passed in still open; finally closes it after the fuz
						// has been written.
						CreateFuz(fsFuz, fsXwm, lipStream);
					}
				}
			}
			catch (TesException) {
				throw;
			}
			catch (Exception e) {
				throw new TesException(TesExpMsg.FuzWriteError, e);
			}
			finally {
				if (lipStream != null) {
					lipStream.Dispose();
					lipStream = null;
				}
			}
		}

		/// <summary>
		/// Create a FUZ file from lip and xwm files.
		/// </summary>
		/// <param name="fuzPath">fuz file path</param>
		/// <param name="xwmStream">Xwm stream</param>
		/// <param name="lipStream">Lip stream(Set null, if there is no Lip data.)</param>
		public static void CreateFuz(string fuzPath, Stream xwmStream, Stream lipStream = null)
		{
			if (string.IsNullOrEmpty(fuzPath)) {
				throw new ArgumentNullException("fuzPath");
			}
			if (xwmStream == null) {
				throw new ArgumentNullException("xwmStream");
			}

			try {
				using (FileStream fsFuz = new FileStream(fuzPath, FileMode.Create, FileAccess.Write, FileShare.Read)) {
					CreateFuz(fsFuz, xwmStream, lipStream);
				}
			}
			catch (TesException) {
				throw;
			}
			catch (Exception e) {
				throw new TesException(TesExpMsg.FuzWriteError, e);
			}
		}

		/// <summary>
		/// Create a FUZ file from lip and xwm files.
		/// </summary>
		/// <param name="fuzStream">Fuz stream</param>
		/// <param name="xwmStream">Xwm stream</param>
		/// <param name="lipStream">Lip stream(Set null, if there is no Lip data.)</param>
		public static void CreateFuz(Stream fuzStream, Stream xwmStream, Stream lipStream = null)
		{
			if (fuzStream == null) {
				throw new ArgumentNullException("fuzStream");
			}
			if (xwmStream == null) {
				throw new ArgumentNullException("xwmStream");
			}

			try {
				// Disposing the writer also closes fuzStream, so the caller's stream cannot be
				// used after this call.
				using (BinaryWriter writer = new BinaryWriter(fuzStream)) {
					// Write Fuz header
					writer.Write(HeaderSignature);
					writer.Write(HeaderSignature2);

					uint lipSize = 0;
					if (lipStream != null) {
						// Lengths over 4 GB would be cut off by the cast; the lip is copied from
						// its current position but sized by its full Length.
						lipSize = (uint)lipStream.Length;
					}
					writer.Write(lipSize);

					// Copy lip data
					if (lipStream != null) {
						// Writing to fuzStream while the BinaryWriter is open only works because
						// BinaryWriter does not buffer, so the header bytes are already in the
						// stream.
						lipStream.CopyTo(fuzStream);
					}

					// Copy xwm data
					xwmStream.CopyTo(fuzStream);
				}
			}
			catch (TesException) {
				throw;
			}
			catch (Exception e) {
				throw new TesException(TesExpMsg.FuzWriteError, e);
			}			
		}

		/// <summary>
		/// Export Lip/Xwm data from fuz file into a Lip/Xwm file.
		/// </summary>
		/// <param name="fuzPath">Fuz file path</param>
		/// <param name="xwmPath">Export Xwm path (if null, not export)</param>
		/// <param name="lipPath">Export Lip path (if null, not export)</param>
		/// <param name="overwrite">if true, Overwrite if lip/Xwm file exists.</param>
		/// <returns>if Export Lip, return true</returns>
		public static bool ExtractFuz(string fuzPath, string xwmPath, string lipPath, bool overwrite = false)
		{
			bool ret = false;

			if (string.IsNullOrEmpty(fuzPath)) {
				throw new ArgumentNullException("fuzPath");
			}
			// At least one output path is required, otherwise there would be nothing to extract.
			if (string.IsNullOrEmpty(xwmPath) && string.IsNullOrEmpty(lipPath)) {
				throw new ArgumentNullException("xwmPath/lipPath");
			}

			try
			{
				using (FileStream fs = new FileStream(fuzPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				{
					ret = ExtractFuz(fs, xwmPath, lipPath, overwrite);
				}
			}
			catch (TesException) {
				throw;
			}
			catch (Exception e) {
				throw new TesException(TesExpMsg.FuzReadError, e);
			}

			return ret;
		}

		/// <summary>
		/// Export Lip/Xwm data from fuz file into a Lip/Xwm file.
		/// </summary>
		/// <param name="fuzStream">Fuz stream</param>
		/// <param name="xwmPath">Export Xwm path (if null, not export)</param>
		/// <param name="lipPath">Export Lip path (if null, not export)</param>
		/// <param name="overwrite">if true, Overwrite if lip/Xwm file exists</param>
		/// <returns>if Export Lip, return true</returns>
		public static bool ExtractFuz(Stream fuzStream, string xwmPath, string lipPath, bool overwrite = false)
		{
			bool ret = false;

			if (fuzStream == null) {
				throw new ArgumentNullException("fuzStream");
			}
			if (string.IsNullOrEmpty(xwmPath) && string.IsNullOrEmpty(lipPath)) {
				throw new ArgumentNullException("xwmPath/lipPath");
			}

			try
			{
				// Closes fuzStream when it finishes, as CreateFuz does.
				using (BinaryReader reader = new BinaryReader(fuzStream))
				{
					TesFuzFileInfo info = ReadHeader(reader);
				
					// When the lip is present but skipped, seeking to XwmOffset keeps the xwm copy
					// from starting inside the lip data.
					if (info.LipLength > 0) {
						// Export Lip data if existing.
						if (!string.IsNullOrEmpty(lipPath) && (overwrite || !File.Exists(lipPath))) {
							using (FileStream lipWriter = new FileStream(lipPath, FileMode.Create, FileAccess.Write, FileShare.Read)) {
								CopyStream(fuzStream, lipWriter, info.LipLength);
								ret = true;
							}
						}
						else {
							// Move read position to top of xwm data.
							fuzStream.Position = info.XwmOffset;
						}
					}

					// Export Xwm data
					if (!string.IsNullOrEmpty(xwmPath)) {
						// An existing xwm file is left as it is unless overwrite is set; the
						// return value reports only whether the lip was written.
						if (overwrite || !File.Exists(xwmPath)) {
							using (FileStream xwmWriter = new FileStream(xwmPath, FileMode.Create, FileAccess.Write, FileShare.Read)) {
								fuzStream.CopyTo(xwmWriter);
							}
						}
					}
				}
			}
			catch (EndOfStreamException e) {
				throw new TesException(TesExpMsg.FuzBadEOF, e);
			}
			catch (TesException) {
				throw;
			}
			catch (Exception e) {
				throw new TesException(TesExpMsg.FuzReadError, e);
			}

			return ret;
		}

		/// <summary>
		/// Has lip data?
		/// </summary>
		/// <param name="fuzPath">Fuz file path</param>
		/// <returns>Has lip data</returns>
		public static bool HasLip(string fuzPath)
		{
			bool ret = false;

			if (string.IsNullOrEmpty(fuzPath)) {
				throw new ArgumentNullException("fuzPath");
			}

			try
			{
				using (FileStream fs = new FileStream(fuzPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				{
					ret = HasLip(fs);
				}
			}
			catch (TesException) {
				throw;
			}
			catch (Exception e) {
				throw new TesException(TesExpMsg.FuzReadError, e);
			}

			return ret;
		}

		/// <summary>
		/// Has lip data?
		/// </summary>
		/// <param name="fuzStream">Fuz stream</param>
		/// <returns>Has lip data</returns>
		public static bool HasLip(Stream fuzStream)
		{
			bool ret = false;

			if (fuzStream == null) {
				throw new ArgumentNullException("fuzStream");
			}

			try
			{
				// Disposing the reader closes fuzStream, so the stream can only be used once.
				using (BinaryReader reader = new BinaryReader(fuzStream))
				{
					TesFuzFileInfo info = ReadHeader(reader);
					ret = (info.LipLength > 0);
				}
			}
			catch (EndOfStreamException e) {
				throw new TesException(TesExpMsg.FuzBadEOF, e);
			}
			catch (TesException) {
				throw;
			}
			catch (Exception e) {
				throw new TesException(TesExpMsg.FuzReadError, e);
			}

			return ret;
		}

		/// <summary>
		/// Read fuz header
		/// </summary>
		/// <param name="fuzReader">Fuz binary reader</param>
		/// <returns>TesFuzFileInfo</returns>
		private static TesFuzFileInfo ReadHeader(BinaryReader fuzReader)
		{
			TesFuzFileInfo info = new TesFuzFileInfo();

			if (fuzReader == null) {
				throw new ArgumentNullException("fuzReader");
			}

			try
			{
				if (fuzReader.ReadUInt32() != HeaderSignature) {
					throw new TesException(TesExpMsg.FuzBadHeader);
				}
				if (fuzReader.ReadUInt32() != HeaderSignature2) {
					throw new TesException(TesExpMsg.FuzBadHeader);
				}
				info.LipLength = fuzReader.ReadInt32();
				// The xwm data starts right after the 12-byte header plus the lip; for example a
				// 3000-byte lip puts it at 3012.
				info.XwmOffset = fuzReader.BaseStream.Position + (uint)info.LipLength;
			}
			catch (EndOfStreamException e) {
				throw new TesException(TesExpMsg.FuzBadEOF, e);
			}
			catch (TesException) {
				throw;
			}
			catch (Exception e) {
				throw new TesException(TesExpMsg.FuzReadError, e);
			}

			return info;
		}

	}
}
