/*
 * Defines the exceptions thrown by sound conversion: AudConvException at the root, and subclasses
 * for configuration errors, temporary-file failures, missing files, conversion failures and
 * failures to move the output file. Each class builds its message from its own Msg constants
 * through Trns, and most constructors append detail supplied by the caller. Subclasses pass the
 * composed text into a parent constructor that takes a string. When that parent also adds a
 * prefix, the prefixes stack, so every message from AudConvCannotMoveOutputFileException begins
 * with the conversion-error text. Catching AudConvException handles every type defined here.
 */
using System;
using AlbeTix.Misc;

namespace AlbeTix.AudioConv
{
    //******************************************************************
    /// <summary>
    /// Super class of audio conversion exception
    /// </summary>
    //******************************************************************
    public class AudConvException : Exception
	{
		//==================================================================
		#region Localizable consts
		//==================================================================
		private const string Msg1 = "$AlbeTix.AudConvException.Msg1,Sound file conversion error.";
		#endregion

		//==================================================================
		#region コンストラクタ
		//==================================================================
		//************************************************************
		/// <summary>
		/// Initializes a new instance of the BxAudConvException class.
		/// </summary>
		//************************************************************
		public AudConvException()
			: base(Trns.Get(Msg1))
		{
		}

		//************************************************************
		/// <summary>
		/// Initializes a new instance of the BxAudConvException class with a specified error message.
		/// </summary>
		//************************************************************
		public AudConvException(string message)
			: base(message)
		{
		}
	
		//************************************************************
		/// <summary>
		/// Initializes a new instance of the BxAudConvException class
		/// using specified error message and reference to the inner exception
		/// that is the cause of this exception.
		/// </summary>
		//************************************************************
		public AudConvException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		#endregion
	}

	//******************************************************************
	/// <summary>
	/// Exception for configuration error
	/// </summary>
	//******************************************************************
	public class AudConvInvalidConfigException : AudConvException
	{
		//==================================================================
		#region Localizable consts
		//==================================================================
		private const string Msg1 = "$AlbeTix.AudConvInvalidConfigException.Msg1,Configuration file format error.";
		#endregion

		//==================================================================
		#region コンストラクタ
		//==================================================================
		public AudConvInvalidConfigException()
			: base(Trns.Get(Msg1))
		{
		}

		/// <summary>
		/// The result is this class's Msg1 text, one space, then the caller's message. The base
		/// AudConvException(string) constructor adds no prefix of its own.
		/// </summary>
		public AudConvInvalidConfigException(string message)
			: base(Trns.Get(Msg1) + " " + message)
		{
		}
	
		/// <summary>
		/// The message is built the same way as in the single-argument overload, and the cause is
		/// kept as InnerException.
		/// </summary>
		public AudConvInvalidConfigException(string message, Exception innerException)
			: base(Trns.Get(Msg1) + " " + message, innerException)
		{
		}

		/// <summary>
		/// The format string starts with its own space, so section "General", entry "Path" and hint
		/// "missing" append " [General] Path missing" directly after the Msg1 text.
		/// </summary>
		public AudConvInvalidConfigException(string section, string entry, string hint)
			: base(Trns.Get(Msg1) + String.Format(" [{0}] {1} {2}", section, entry, hint))
		{
		}

		/// <summary>
		/// This builds the same section, entry and hint text as the overload above and keeps the
		/// cause as InnerException.
		/// </summary>
		public AudConvInvalidConfigException(string section, string entry, string hint, Exception innerException)
			: base(Trns.Get(Msg1) + String.Format(" [{0}] {1} {2}", section, entry, hint), innerException)
		{
		}

		#endregion
	}

	//******************************************************************
	/// <summary>
	/// Exception for error for temporary file creation
	/// </summary>
	//******************************************************************
	public class AudConvTemporaryFileException : AudConvException
	{
		//==================================================================
		#region Localizable consts
		//==================================================================
		private const string Msg1 = "$AlbeTix.AudConvTemporaryFileException.Msg1,Unable to create temporary file.";
		#endregion

		//==================================================================
		#region コンストラクタ
		//==================================================================
		public AudConvTemporaryFileException()
			: base(Trns.Get(Msg1))
		{
		}
		#endregion
	}

	//******************************************************************
	/// <summary>
	/// Exception for file not found
	/// </summary>
	//******************************************************************
	public class AudConvFileNotFoundException : AudConvException
	{
		//==================================================================
		#region Localizable consts
		//==================================================================
		private const string Msg1 = "$AlbeTix.AudConvFileNotFoundException.Msg1,File not found.";
		/// <summary>
		/// {0} receives the file path given to the single-argument constructor and appears on its
		/// own line after the heading.
		/// </summary>
		private const string Msg2 = "$AlbeTix.AudConvFileNotFoundException.Msg2,File not found.\r\nFile: {0}";
		#endregion

		//==================================================================
		#region コンストラクタ
		//==================================================================
		public AudConvFileNotFoundException()
			: base(Trns.Get(Msg1))
		{
		}

		/// <summary>
		/// This class derives directly from AudConvException, so no other prefix is added to the
		/// formatted text.
		/// </summary>
		public AudConvFileNotFoundException(string file)
			: base(Trns.GetFormat(Msg2, file))
		{
		}
		#endregion
	}

	//******************************************************************
	/// <summary>
	/// Exception for converting error
	/// </summary>
	//******************************************************************
	public class AudConvConversionException : AudConvException
	{
		//==================================================================
		#region Localizable consts
		//==================================================================
		private const string Msg1 = "$AlbeTix.AudConvConversionException.Msg1,Unable to convert sound file.";
		#endregion

		//==================================================================
		#region コンストラクタ
		//==================================================================
		public AudConvConversionException()
			: base(Trns.Get(Msg1))
		{
		}

		/// <summary>
		/// The caller's message follows this class's Msg1 and a space. Subclasses that call this
		/// constructor get that same prefix in front of their own text.
		/// </summary>
		public AudConvConversionException(string message)
			: base(Trns.Get(Msg1) + " " + message)
		{
		}
	
		/// <summary>
		/// This is the same composition as the single-argument overload, with the cause kept as
		/// InnerException.
		/// </summary>
		public AudConvConversionException(string message, Exception innerException)
			: base(Trns.Get(Msg1) + " " + message, innerException)
		{
		}
		#endregion
	}

	//******************************************************************
	/// <summary>
	/// Exception for error for file creation
	/// </summary>
	//******************************************************************
	public class AudConvCannotMoveOutputFileException : AudConvConversionException
	{
		//==================================================================
		#region Localizable consts
		//==================================================================
		private const string Msg1 = "$AlbeTix.AudConvCannotMoveOutputFileException.Msg1,Unable to create output file. Output file conflicts with other conversion, or permission denied.";
		/// <summary>
		/// {0} is the destination path and {1} is the cause text, each on its own line.
		/// </summary>
		private const string Msg2 = "$AlbeTix.AudConvCannotMoveOutputFileException.Msg2,Unable to create output file. Output file conflicts with other conversion, or permission denied.\r\nFile: {0}\r\nCause: {1}";
		#endregion

		//==================================================================
		#region コンストラクタ
		//==================================================================
		public AudConvCannotMoveOutputFileException()
			: base(Trns.Get(Msg1))
		{
		}

		/// <summary>
		/// Cause must not be null because Replace is called on it. CRLF pairs are first folded to
		/// LF and every LF is then removed, so "Access denied.\r\nRetry" becomes "Access
		/// denied.Retry". The formatted text goes through AudConvConversionException(string), which
		/// puts the conversion-error Msg1 and a space in front of it.
		/// </summary>
		public AudConvCannotMoveOutputFileException(string file, string cause)
			: base(Trns.GetFormat(Msg2, file, cause.Replace("\r\n", "\n").Replace("\n", "")))
		{
		}

		/// <summary>
		/// This composes the message like the overload above, keeping the exception that blocked
		/// the delete or move as InnerException.
		/// </summary>
		public AudConvCannotMoveOutputFileException(string file, string cause, Exception innerException)
			: base(Trns.GetFormat(Msg2, file, cause.Replace("\r\n", "\n").Replace("\n", "")), innerException)
		{
		}
		#endregion
	}
}
