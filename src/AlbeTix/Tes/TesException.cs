/*
 * Defines the message keys for errors raised while reading or writing Tes-related files, and an
 * exception that resolves them through Trns.Get before building its Message. Constructors with
 * format arguments fill placeholders such as {0:X8} after that lookup. Those taking an inner
 * exception append its message and type name, so the cause stays readable in one string.
 */
#region using
using System;
using System.Runtime.Serialization;

using AlbeTix.Misc;
#endregion

namespace AlbeTix.Tes
{
	/// <summary>
	/// Each constant starts with $ and holds a key and an English text separated by the first
	/// comma. Only the constructors that take objs run string.Format, so a constant with a {0}
	/// placeholder gets its value filled only through them.
	/// </summary>
	internal class TesExpMsg
	{
		public const string General = "$AlbeTix.TesException.General,Tes file processing error.";
		public const string EspBadEOF = "$AlbeTix.TesException.EspBadEOF,Invalid esm/esp format. (unexpected EOF)";
		public const string EspBadHeader = "$AlbeTix.TesException.EspBadHeader,Invalid esm/esp format. (unexpected header)";
		public const string EspDeflateDecode = "$AlbeTix.TesException.EspDeflateDecode,Invalid esm/esp format. (deflate decode failed)";
		public const string EspReadError = "$AlbeTix.TesException.EspReadError,esm/esp read error. (unexpected error)";
		public const string StringsBadEOF = "$AlbeTix.TesException.StringsBadEOF,Invalid strings format. (unexpected EOF)";
		public const string StringsBadExt = "$AlbeTix.TesException.StringsBadExt,Invalid strings format. (bad file extensions)";
		public const string PexBadEOF = "$AlbeTix.TesException.PexBadEOF,Invalid pex format. (unexpected EOF)";
		public const string PexBadHeader = "$AlbeTix.TesException.PexBadHeader,Invalid pex format. (bad header)";
		public const string TESVTSstBadEOF = "$AlbeTix.TesException.TESVTSstBadEOF,Invalid TESVTranslator's sst/cache format. (unexpected EOF)";
		public const string TESVTSstBadHeader = "$AlbeTix.TesException.TESVTSstBadHeader,Invalid TESVTranslator's sst/cache format. (unexpected header)";
		public const string TESVTXmlBadTag = "$AlbeTix.TesException.TESVTXmlBadTag,Invalid TESVTranslator's xml format. (unexpected xml tag)";
		public const string TESVTXmlBadValue = "$AlbeTix.TesException.TESVTXmlBadValue,Invalid TESVTranslator's xml format. (unexpected xml value)";
		public const string SSLXLTNBadFormid = "$AlbeTix.TesException.SSLXLTNBadFormid,Invalid SSLXLTN format. (unexpected formid)";
		public const string SSLXLTNBadColumns = "$AlbeTix.TesException.SSLXLTNBadColumns,Invalid SSLXLTN format. (unexpected columns count)";
		public const string BsaBadEOF = "$AlbeTix.TesException.BsaBadEOF,Invalid bsa format. (unexpected EOF)";
		/// <summary>
		/// e.g. a header value of 255 formats as "0x000000FF"; BsaBadOffset and
		/// BsaUnsupportedVersion use plain X, giving "0xFF".
		/// </summary>
		public const string BsaBadHeader = "$AlbeTix.TesException.BsaBadHeader,Invalid bsa format. (unexpected header 0x{0:X8})";
		public const string BsaBadOffset = "$AlbeTix.TesException.BsaBadOffset,Invalid bsa format. (unexpected offset 0x{0:X})";
		public const string BsaBadRecordOrder = "$AlbeTix.TesException.BsaBadRecordOrder,Invalid bsa format. (unexpected record order)";
		public const string BsaReadError = "$AlbeTix.TesException.BsaReadError,bsa read error. (unexpected error)";
		public const string BsaUnsupportedVersion = "$AlbeTix.TesException.BsaUnsupportedVersion,Unsupported bsa version. (version code=0x{0:X})";
		public const string BsaUnsupportedFlags = "$AlbeTix.TesException.BsaUnsupportedFlags,Unsupported bsa format. (IncludeDirNames/IncludeFileNames flags not set)";
		public const string BsaUnsupportedXbox360 = "$AlbeTix.TesException.BsaUnsupportedXbox360,Unsupported bsa format. (Xbox360Archive flag)";
		public const string BsaUnsupportedXMemCodec = "$AlbeTix.TesException.BsaUnsupportedXMemCodec,Unsupported bsa format. (XMemCodec flag)";
		/// <summary>
		/// The {0} here takes the file name as given.
		/// </summary>
		public const string BsaFileNotFoundInBsa = "$AlbeTix.TesException.BsaFileNotFoundInBsa,File '{0}' not found in bsa file.";
		public const string BsaDeflateDecode = "$AlbeTix.TesException.BsaDeflateDecode,Invalid bsa format. (deflate decode failed)";
		public const string BsaLz4Decode = "$AlbeTix.TesException.BsaLz4Decode,Invalid bsa format. (LZ4 decode failed)";
		public const string FuzBadEOF = "$AlbeTix.TesException.FuzBadEOF,Invalid fuz format. (unexpected EOF)";
		public const string FuzBadHeader = "$AlbeTix.TesException.FuzBadHeader,Invalid fuz format. (unexpected header)";
		public const string FuzReadError = "$AlbeTix.TesException.FuzReadError,fuz read error. (unexpected error)";
		public const string FuzWriteError = "$AlbeTix.TesException.FuzWriteError,fuz write error. (unexpected error)";
		public const string EssBadEOF = "$AlbeTix.TesException.EssBadEOF,Invalid ess format. (unexpected EOF)";
		public const string EssBadHeader = "$AlbeTix.TesException.EssBadHeader,Invalid ess format. (unexpected header)";
		public const string EssNoPapyrusSection = "$AlbeTix.TesException.EssNoPapyrusSection,Invalid ess format. (GlobalDataTable3.Papyrus not found)";
		public const string EssNoGlobalVariablesSection = "$AlbeTix.TesException.EssNoGlobalVariablesSection,Invalid ess format. (GlobalDataTable3.GlobalVariables not found)";
		public const string EssOutOfStringIndex = "$AlbeTix.TesException.EssOutOfStringIndex,Invalid ess format. (Out of string index)";
		public const string Unknown = "$AlbeTix.TesException.Unknown,Unknown";
		public const string TheLine = "$AlbeTix.TesException.TheLine,Lines";
	}

	/// <summary>
	/// Every constructor but the serialization one passes its text through Trns.Get with false
	/// before handing it to Exception.
	/// </summary>
	public class TesException : Exception
	{
		/// <summary>
		/// Uses the General text when no specific message is given.
		/// </summary>
		public TesException()
			: base(Trns.Get(TesExpMsg.General, false))
		{
		}
		/// <summary>
		/// The text is not run through string.Format here, so braces in a constant are not filled.
		/// </summary>
		public TesException(string message)
			: base(Trns.Get(message, false))
		{
		}
		/// <summary>
		/// e.g. BsaUnsupportedVersion with 0x68 formats its placeholder as "0x68".
		/// </summary>
		public TesException(string format, params object[] objs)
			: base(string.Format(Trns.Get(format, false), objs))
		{
		}
		/// <summary>
		/// Appends a space, the inner exception's Message and its type name in parentheses, so a
		/// FuzReadError caused by an IOException ends with that exception's message followed by
		/// "(IOException)". innerException must not be null because its Message is read.
		/// </summary>
		public TesException(string message, Exception innerException)
			: base(Trns.Get(message, false) + " " + innerException.Message + "(" + innerException.GetType().Name + ")", innerException)
		{
		}
		/// <summary>
		/// Formats first, then appends the inner exception's details the same way as the
		/// constructor above.
		/// </summary>
		public TesException(string format, Exception innerException, params object[] objs)
			: base(string.Format(Trns.Get(format, false), objs) + " " + innerException.Message + "(" + innerException.GetType().Name + ")", innerException)
		{
		}
		/// <summary>
		/// Rebuilds the exception from serialized data without calling Trns.Get.
		/// </summary>
		public TesException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
