using System;
using System.Collections.Generic; // List<T>
using System.IO; // Path
using System.Linq;
using System.Threading; // CancellationToken

using AlbeTix.Misc;

namespace AlbeTix.AudioConv
{
	/// <summary>
	/// Super class of audio converter.
	/// </summary>
	/// <remarks>
	/// Beware:
	///App initialization calls the constructors fo all AudConverter instances.
	/// </remarks>
	public class AudConverter
	{
		//==================================================================
		#region 構築・破棄
		//==================================================================


		#endregion


		//==================================================================
		#region プロパティ
		//==================================================================
		//************************************************************
		/// <summary>
		/// Configuration of the object
		/// </summary>
		//************************************************************
		public AudConvCoderConfig CoderConfig { get; private set; }

		//************************************************************
		/// <summary>
		/// Auxiliary files created during a conversion
		/// </summary>
		/// <remarks>
		/// When input "input.wav" and auxiliary created "input.lip",
		/// store the string ".lip" to AdditionalCreatedFiles.
		/// </remarks>
		//************************************************************
		public HashSet<string> AdditionalCreatedFiles { get; protected set; }

		#endregion


		//==================================================================
		#region コンストラクタ
		//==================================================================
		//************************************************************
		/// <summary>
		/// Constructor
		/// </summary>
		//************************************************************
		protected AudConverter(AudConvCoderConfig coderConfig)
		{
			// Every per-file check and virtual hook in this class reads from this config.
			this.CoderConfig = coderConfig;
			// Entries are compared without regard to case, as Windows paths are.
			this.AdditionalCreatedFiles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		}

		#endregion


		//==================================================================
		#region プライベートメソッド
		//==================================================================
		//************************************************************
		/// <summary>
		/// Clear result obtained from previous conversion.
		/// </summary>
		//************************************************************
		private void ClearResult()
		{
			// Runs at the start of each conversion, so AdditionalCreatedFiles lists only the files
			// made by the latest call.
			this.AdditionalCreatedFiles.Clear();
		}

		#endregion


		//==================================================================
		#region パブリックメソッド
		//==================================================================
		//************************************************************
		/// <summary>
		/// Extensions optional for conversion input.
		/// </summary>
		/// <remarks>
		/// These files must be extracted into temporary folder before calling ConvertFile.
		/// Because input data may exist in a container file and not exist on the filesystem.
		/// ConvertFile of inherited class doesn't require worrying about this.
		/// </remarks>
		//************************************************************
		public List<String> GetOptionalOtherInputFiles(String firstInPath)
		{
			// Returns extensions, not paths; the caller pairs each one with the input name using
			// Path.ChangeExtension.
			return this.OnGetOptionalInputExts(firstInPath);
		}

		//************************************************************
		/// <summary>
		/// Extensions necessary for conversion input.
		/// </summary>
		/// <remarks>
		/// AudConvNecessaryFileMissingException will be thrown if these files don't exist.
		/// </remarks>
		//************************************************************
		public List<String> GetNecessaryOtherInputFiles(String firstInPath)
		{
			return this.OnGetNecessaryInputExts(firstInPath);
		}

		//************************************************************
		/// <summary>
		/// Execute file conversion
		/// </summary>
		/// <exception cref="AudConvConversionException">Unable to convert the file</exception>
		/// <exception cref="System.ArgumentException">Unexpected extension</exception>
		//************************************************************
		public void ConvertFile(String fromPath, String toPath, CancellationToken? cancelToken = null)
		{
			// Results from the previous file are dropped before validation, so a rejected call
			// also leaves the set empty.
			this.ClearResult();

			// Both extensions are checked before the subclass hook runs, so subclasses can assume
			// valid types.
			if(!this.CoderConfig.FromType.ContainsAny(Path.GetExtension(fromPath)))
			{
				throw new ArgumentException("unsupported extension", "fromPath");
			}
			if(!this.CoderConfig.ToType.ContainsAny(Path.GetExtension(toPath)))
			{
				throw new ArgumentException("unsupported extension", "toPath");
			}

			// The base implementation throws NotSupportedException; each subclass supplies the
			// real conversion.
			this.OnConvertFile(fromPath, toPath, cancelToken);
		}

		#endregion


		//==================================================================
		#region 仮想メソッド
		//==================================================================
		//************************************************************
		/// <summary>
		/// Extensions optional for conversion input.
		/// </summary>
		/// <param name="firstInPath">submitted first audio file path</param>
		/// <returns>Extensions optional for conversion input.</returns>
		/// <remarks>
		/// Lux ONC will request .wav file on encoding, when submitting .ogg.
		/// So we should copy submitted ogg file to temp-folder as wav automatically.
		/// </remarks>
		//************************************************************
		protected virtual List<String> OnGetOptionalInputExts(String firstInPath)
		{
			// By default a converter needs no companion files besides the main input.
			return new List<String>();
		}

		//************************************************************
		/// <summary>
		/// Extensions necessary for conversion input.
		/// </summary>
		/// <returns>Extensions necessary for conversion input.</returns>
		/// <remarks>
		/// AudConvNecessaryFileMissingException will be thrown if these files don't exist.
		/// </remarks>
		//************************************************************
		protected virtual List<String> OnGetNecessaryInputExts(String firstInPath)
		{
			return new List<String>();
		}

		//************************************************************
		/// <summary>
		/// Execute file conversion
		/// </summary>
		/// <exception cref="NotSupportedException">Unsupported conversion</exception>
		/// <exception cref="AudConvConversionException">Unable to convert the file</exception>
		//************************************************************
		protected virtual void OnConvertFile(String fromPath, String toPath, CancellationToken? cancelToken = null)
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}
