/*
 * Defines the exceptions raised during audio conversion: two conversion failures and two skip
 * cases. Each constructor passes one of its class's message constants through Trns and hands the
 * result to the base constructor. The skip types derive from AudConvException directly, so a
 * handler for AudConvConversionException does not catch them.
 */
using AlbeTix.Misc;

namespace AlbeTix.AudioConv
{
	//--------------------------------
	// 変換中に必要なファイルがなかった

	public class AudConvNecessaryFileMissingException : AudConvConversionException
	{
		const string	Msg1	= "$AlbeTix.AudConvNecessaryFileMissingException.Msg1,Nessesary file is missing.";
		const string	Msg2	= "$AlbeTix.AudConvNecessaryFileMissingException.Msg2,Nessesary file is missing.\r\nFile: {0}";
		public AudConvNecessaryFileMissingException() : base( Trns.Get(Msg1) ) {}
		public AudConvNecessaryFileMissingException( string filename ) : base( Trns.GetFormat(Msg2, filename) ) {}
		/// <summary>
		/// Joins the two names with a backslash so the message shows the inner file as a path under
		/// the outer one, for example a.bsa\sound\x.wav.
		/// </summary>
		public AudConvNecessaryFileMissingException( string bsaFile, string assetFile ) : base( Trns.GetFormat(Msg2, bsaFile + "\\" + assetFile) ) {}
	}

	//--------------------------------
	// 変換中に外部プログラム実行で、外部プログラムが失敗を報告してきた

	public class AudConvCommandErrorException : AudConvConversionException
	{
		const string	Msg1	= "$AlbeTix.AudConvCommandErrorException.Msg1,External command error.";
		const string	Msg2	= "$AlbeTix.AudConvCommandErrorException.Msg2,External command {0} error.";
		const string	Msg3	= "$AlbeTix.AudConvCommandErrorException.Msg3,External command {0} error. ExitCode: {1}.";

		public int ExitCode { get; protected set; }
		public string FromPath { get; protected set; }
		public string ToPath { get; protected set; }
		public string LogText { get; protected set; }
		public string CmdName { get; protected set; }
		public string CmdPath { get; protected set; }
		public string CmdArg { get; protected set; }

		/// <summary>
		/// These two constructors only set ExitCode to 0 and LogText to empty. The command,
		/// argument and path properties stay null, so readers must check for null before using
		/// them.
		/// </summary>
		public AudConvCommandErrorException() : base( Trns.Get(Msg1) )
		{
			ExitCode = 0;
			LogText = "";
		}
		public AudConvCommandErrorException( string cmdname ) : base( Trns.GetFormat(Msg2, cmdname) ) 
		{
			ExitCode = 0;
			LogText = "";
		}
		/// <summary>
		/// Fills every detail property from the arguments; the message formats Msg3 with the
		/// command name and exit code.
		/// </summary>
		public AudConvCommandErrorException( string cmdName, string cmdPath, string cmdArg, string fromPath, string toPath, int exitCode, string logText ) : base( Trns.GetFormat(Msg3, cmdName, exitCode, cmdArg) )
		{
			CmdName			= cmdName;
			CmdPath			= cmdPath;
			CmdArg			= cmdArg;
			FromPath		= fromPath;
			ToPath			= toPath;
			ExitCode		= exitCode;
			LogText			= logText;

		}
	}


	//--------------------------------
	// ** スキップに相当するエラー

	public class AudConvSkippedException : AudConvException
	{
		const string	Msg1	= "$AlbeTix.AudConvSkippedException.Msg1,Conversion skipped.";
		public AudConvSkippedException() : base( Trns.Get(Msg1) ) {}
		/// <summary>
		/// The base message is the Msg1 text, one space, then the caller's message.
		/// </summary>
		public AudConvSkippedException( string message ) : base( Trns.Get(Msg1) + " " + message ) {}
	}

	//-----------

	public class AudConvSkippedAlreadyExistException : AudConvSkippedException
	{
		const string	Msg1	= "$AlbeTix.AudConvSkippedAlreadyExistException.Msg1,Output file already exists.";
		const string	Msg2	= "$AlbeTix.AudConvSkippedAlreadyExistException.Msg2,Output file already exists.\r\nFile: {0}";
		public AudConvSkippedAlreadyExistException() : base( Trns.Get(Msg1) ) {}
		/// <summary>
		/// The text goes through the skip base's message constructor, so the final message is the
		/// skip text, a space, then this file text.
		/// </summary>
		public AudConvSkippedAlreadyExistException( string filename ) : base( Trns.GetFormat(Msg2, filename) ) {}
	}

}
