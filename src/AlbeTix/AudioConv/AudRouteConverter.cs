using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

using AlbeTix.Tes;
using AlbeTix.AudioConv;
using AlbeTix.Misc;
using System.Diagnostics;

namespace AlbeTix.AudioConv
{
    //==================================================================
    /// <summary>
    /// Sound File Converter
    /// Note: whether the converting route is valid or not must be checked before constructing.
    /// Use AudConvRouteConfig.IsValidRoute() to check. 
    /// </summary>
    //==================================================================
    public class AudRouteConverter : IDisposable
	{
		//==================================================================
		#region フィールド
		//==================================================================
		private bool m_disposed = false;

		#endregion


		//==================================================================
		#region プロパティ
		//==================================================================
		//************************************************************
		/// <summary>
		/// Original conversion route object
		/// </summary>
		//************************************************************
		protected AudConvRouteConfig RouteConfig { get; private set; }

		//************************************************************
		/// <summary>
		/// Cancellation token
		/// </summary>
		//************************************************************
		private CancellationToken CancelToken { get; set; }

		//************************************************************
		/// <summary>
		/// Converting route object
		/// </summary>
		//************************************************************
		protected List<AudConverter> ConverterChain { get; private set; }


		//************************************************************
		/// <summary>
		/// Temporary file path of "in" and "out" files
		/// </summary>
		//************************************************************
		protected String BaseTempFile { get; private set; }

		//************************************************************
		/// <summary>
		/// Temporary file path
		/// </summary>
		//************************************************************
		protected HashSet<String> TempFiles { get; private set; }

		//************************************************************
		/// <summary>
		/// Temporary folder to be used
		/// </summary>
		//************************************************************
		private String TempFolder { get; set; }

		//************************************************************
		/// <summary>
		/// Converted output file path
		/// </summary>
		//************************************************************
		public HashSet<String> CreatedFiles { get; private set; }

		#endregion


		//==================================================================
		#region コンストラクタ/デストラクタ
		//==================================================================
		//************************************************************
		/// <summary>
		/// Constructor
		/// </summary>
		//************************************************************
		public AudRouteConverter(AudConvRouteConfig routeConfig, CancellationTokenSource cancelTokenSource)
		{
			// A null token source leaves CancelToken as the default token, which can never be
			// canceled.
			this.RouteConfig = routeConfig;
			if(cancelTokenSource != null)
			{
				this.CancelToken = cancelTokenSource.Token;
			}

			this.ConverterChain = new List<AudConverter>();
			this.TempFiles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			// The default temp folder used until Initialize chooses one.
			this.TempFolder = System.IO.Path.GetTempPath();

			this.CreatedFiles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		}

		//************************************************************
		/// <summary>
		/// Destructor
		/// </summary>
		//************************************************************
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Temp files are deleted only on explicit Dispose; the finalizer does not touch the file
		/// system.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if(m_disposed)
			{
				return;
			}

			if(disposing)
			{
				CleanupTempFiles();
			}

			m_disposed = true;
		}

		~AudRouteConverter()
		{
			// Passes false, so no files are deleted during finalization.
			Dispose(false);
		}

		#endregion


		//==================================================================
		#region パブリックメソッド
		//==================================================================
		//************************************************************
		/// <summary>
		/// Process some initializing steps before converting.
		/// Do it just once after construction.
		/// </summary>
		/// <exception cref="AudConvTemporaryFileException">Error of temporary folder</exception>
		//************************************************************
		public void Initialize(String tempFolder = null)
		{
			// Throws InvalidOperationException when the route is null.
			if(this.RouteConfig == null)
			{
				throw new InvalidOperationException("RouteConfig not initialized");
			}

			// register temporary folder
			if(String.IsNullOrEmpty(tempFolder))
			{
				this.TempFolder = Path.GetTempPath();
			}
			else
			{
				this.TempFolder = tempFolder;
			}
			// An explicitly given folder must already exist; it is never created here.
			if(!Directory.Exists(this.TempFolder))
			{
				throw new AudConvTemporaryFileException();
			}

			// make converter chain
			foreach(AudConvCoderConfig config in this.RouteConfig.CoderChain)
			{
				// Can throw AudConvInvalidConfigException for an unknown built-in module, leaving
				// the chain partly filled.
				AudConverter converter = AudConverterFactory.Create(config);
				this.ConverterChain.Add(converter);
			}
		}

		//************************************************************
		/// <summary>
		/// Cancel check
		/// </summary>
		/// <exception cref="OperationCanceledException">Converting operation is canceled.</exception>
		//************************************************************
		protected void CancelCheck()
		{
			// CancellationToken is a struct and never null, so this test always passes; the
			// default token never throws.
			if(this.CancelToken != null)
			{
				this.CancelToken.ThrowIfCancellationRequested();
			}
		}

		#endregion


		//==================================================================
		#region プライベートメソッド
		//==================================================================
		//************************************************************
		/// <summary>
		/// Create random temporary file with "BaseTempFile" path.
		/// When the file already exists, retry to create new random file.
		/// </summary>
		/// <exception cref="AudConvTemporaryFileException">Unable to create temp file.</exception>
		//************************************************************
		private void RenewBaseTempFile()
		{
			// temporary file creation
			for(int retry = 0; retry < 10; retry++)
			{
				// GetRandomFileName returns a name like "abcd1234.xyz", and it becomes the stem
				// for every temp file in this job.
				String tempFile = System.IO.Path.Combine(this.TempFolder, Path.GetRandomFileName());
				if(!File.Exists(tempFile))
				{
					try
					{
						// CreateNew fails if the file appeared since the Exists check; that race
						// is caught below and retried.
						using(FileStream fs = new FileStream(tempFile, FileMode.CreateNew, FileAccess.Write, FileShare.Read))
						{
						}

						this.BaseTempFile = tempFile;
						// The empty base file itself is tracked so it is deleted along with the
						// derived files.
						this.TempFiles.Add(this.BaseTempFile);
					}
					catch(Exception)
					{
						continue;
					}

					return;
				}
			}
			// Reached after ten failed attempts.
			throw new AudConvTemporaryFileException();
		}

		//************************************************************
		/// <summary>
		/// Get temporary file path
		/// </summary>
		/// <exception cref="AudConvTemporaryFileException">Unable to create temp file.</exception>
		//************************************************************
		protected String GetTempFile(String ext)
		{
			if(String.IsNullOrEmpty(ext))
			{
				throw new ArgumentException("extension is empty", "ext");
			}

			if(String.IsNullOrEmpty(this.BaseTempFile))
			{
				this.RenewBaseTempFile();
			}

			// The extension is appended rather than replaced, e.g. "abcd1234.xyz" plus ".wav"
			// gives "abcd1234.xyz.wav".
			String outPath = this.BaseTempFile + ext;
			// The same name for the same extension is registered only once, because the set
			// ignores duplicates.
			this.TempFiles.Add(outPath);

			return outPath;
		}

		//************************************************************
		/// <summary>
		/// Delete temporary files.
		/// </summary>
		//************************************************************
		protected void CleanupTempFiles()
		{
			// remove temporary file
			foreach(String path in this.TempFiles)
			{
				try
				{
					File.Delete(path);
				}
				catch(Exception)
				{
					// Delete errors are ignored so one locked file does not stop cleanup of the
					// rest.
					continue;
				}
			}

			// Resetting the base makes the next GetTempFile call create a fresh random stem.
			this.BaseTempFile = "";
			this.TempFiles.Clear();
		}

		//************************************************************
		/// <summary>
		/// Check whether the path is located under the folder.
		/// </summary>
		//************************************************************
		private static bool IsPathInsideFolder(String folder, String path)
		{
			// The trailing separator keeps "C:\out" from matching "C:\out2\x"; an empty folder
			// means the current directory.
			String baseFull = Path.GetFullPath(String.IsNullOrEmpty(folder) ? "." : folder)
				.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			String full = Path.GetFullPath(path);
			return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
		}
		#endregion


		//==================================================================
		#region パブリックメソッド
		//==================================================================
		//************************************************************
		/// <summary>
		/// Execute extraction of BSA and conversion
		/// </summary>
		/// <exception cref="AudConvFileNotFoundException">File not found.</exception>
		/// <exception cref="AudConvNecessaryFileMissingException">Necessary file doesn't exist.</exception>
		/// <exception cref="AudConvSkippedAlreadyExistException">Skipped job because of destination file exists.</exception>
		/// <exception cref="AudConvConversionException">Unable to convert the file</exception>
		//************************************************************
		public void ConvertFromBsa(String bsaPath, String assetPath, String lastOutFolder, bool isOverwrite, bool isCreateSubFolder)
		{
			if(this.ConverterChain == null || this.ConverterChain.Count == 0)
			{
				throw new InvalidOperationException("ConverterChain not initialized");
			}

			try
			{
				// create temp fodler
				this.RenewBaseTempFile();

				// open bsa
				if(!TesBsaReader.IsBsaExtension(bsaPath))
				{
					throw new ArgumentException("bsaPath is not bsa");
				}
				if(!File.Exists(bsaPath))
				{
					throw new AudConvFileNotFoundException(bsaPath);
				}

				TesBsaReader bsa = new TesBsaReader();
				bsa.LoadHeader(bsaPath, true);

				// check other necessary in files
				HashSet<String> otherInExts = new HashSet<String>(StringComparer.OrdinalIgnoreCase);
				foreach(AudConverter converter in this.ConverterChain)
				{
					// Optional companions are extracted only if they exist in the archive;
					// necessary ones must exist or the job fails.
					otherInExts.UnionWith(converter.GetOptionalOtherInputFiles(assetPath));

					List<String> necessaryOtherInExts = converter.GetNecessaryOtherInputFiles(assetPath);
					foreach(String ext in necessaryOtherInExts)
					{
						String otherAssetPath = Path.ChangeExtension(assetPath, ext);
						if(!bsa.IsFileExist(otherAssetPath))
						{
							throw new AudConvNecessaryFileMissingException(bsaPath, otherAssetPath);
						}
						else
						{
							otherInExts.Add(ext);
						}
					}
				}


				// output folder
				if(String.IsNullOrEmpty(lastOutFolder))
				{
					// With no output folder given, output goes beside the archive file.
					lastOutFolder = System.IO.Path.GetDirectoryName(bsaPath);
				}

				// target path
				// firstInPath: D:\XXX\song
				// lastOutFolder: E:\OutFolder
				// targetExt: .ogg
				// targetPath: "E:\OutFolder" + "song" + ".ogg"
				String targetExt = this.ConverterChain.Last().CoderConfig.ToType.GetSingleExt();
				String targetPath;
				if(isCreateSubFolder)
				{
					// assetPath can contain "..", so the combined path is checked to stay under
					// the output folder.
					targetPath = Path.ChangeExtension(Path.Combine(lastOutFolder, assetPath), targetExt);
					if(!IsPathInsideFolder(lastOutFolder, targetPath))
					{
						throw new AudConvConversionException(String.Format("Asset path is outside the output folder: {0}", assetPath));
					}
				}
				else
				{
					targetPath = Path.Combine(lastOutFolder, Path.GetFileNameWithoutExtension(assetPath) + targetExt);
				}

				// skip or not
				if(!isOverwrite && File.Exists(targetPath))
				{
					// Checked before extraction so skipped jobs do no archive I/O.
					throw new AudConvSkippedAlreadyExistException(targetPath);
				}

				this.CancelCheck();


				// "in" temp file
				String assetExt = Path.GetExtension(assetPath);
				String inPath = this.GetTempFile(assetExt);

				// extract bsa
				bsa.ExtractFileData(assetPath, inPath);
				foreach(String ext in otherInExts)
				{
					String otherAssetPath = Path.ChangeExtension(assetPath, ext);
					if(bsa.IsFileExist(otherAssetPath))
					{
						String outPath = this.GetTempFile(ext);
						// Companions share inPath's stem, so a converter finds them with
						// Path.ChangeExtension on its input.
						bsa.ExtractFileData(otherAssetPath, outPath);
					}
				}


				this.CancelCheck();


				// convert
				this.ConvertCore(inPath, targetPath, isOverwrite);
			}
			finally
			{
				this.CleanupTempFiles();
			}
		}

		//************************************************************
		/// <summary>
		/// Execute conversion
		/// </summary>
		/// <exception cref="AudConvFileNotFoundException">File not found.</exception>
		/// <exception cref="AudConvNecessaryFileMissingException">Necessary file not exists.</exception>
		/// <exception cref="AudConvSkippedAlreadyExistException">Skipped job because of destination file exists.</exception>
		/// <exception cref="AudConvConversionException">Unable to convert the file</exception>
		//************************************************************
		public void ConvertFromFile(String firstInPath, String lastOutFolder, bool isOverwrite)
		{
			if(this.ConverterChain == null || this.ConverterChain.Count == 0)
			{
				throw new InvalidOperationException("ConverterChain not initialized.");
			}

			try
			{
				// create temp fodler
				this.RenewBaseTempFile();

				// check in file existence
				if(!File.Exists(firstInPath))
				{
					throw new AudConvFileNotFoundException(firstInPath);
				}

				// check other necessary in files
				HashSet<String> otherInExts = new HashSet<String>(StringComparer.OrdinalIgnoreCase);
				foreach(AudConverter converter in this.ConverterChain)
				{
					otherInExts.UnionWith(converter.GetOptionalOtherInputFiles(firstInPath));

					List<String> necessaryOtherInExts = converter.GetNecessaryOtherInputFiles(firstInPath);
					foreach(String ext in necessaryOtherInExts)
					{
						String otherInPath = Path.ChangeExtension(firstInPath, ext);
						if(!File.Exists(otherInPath))
						{
							throw new AudConvNecessaryFileMissingException(otherInPath);
						}
						else
						{
							otherInExts.Add(ext);
						}
					}
				}

				// output folder
				if(String.IsNullOrEmpty(lastOutFolder))
				{
					// With no output folder given, output goes beside the source file.
					lastOutFolder = System.IO.Path.GetDirectoryName(firstInPath);
				}

				// target path
				// firstInPath: D:\XXX\song.wav
				// lastOutFolder: E:\OutFolder
				// targetExt: .ogg
				// targetPath: "E:\OutFolder\" + "song" + ".ogg"
				String targetExt = this.ConverterChain.Last().CoderConfig.ToType.GetSingleExt();
				String targetPath = Path.Combine(
										lastOutFolder,
										Path.GetFileNameWithoutExtension(firstInPath) + targetExt
									);

				// skip or not
				if(!isOverwrite && File.Exists(targetPath))
				{
					// The skip check runs before anything is copied, so skipped files cost no I/O.
					throw new AudConvSkippedAlreadyExistException(targetPath);
				}

				// copy temp file
				foreach(String ext in otherInExts)
				{
					String otherInPath = Path.ChangeExtension(firstInPath, ext);
					if(File.Exists(otherInPath))
					{
						String outPath = this.GetTempFile(ext);
						File.Copy(otherInPath, outPath, true);
					}
				}


				this.CancelCheck();


				// convert
				this.ConvertCore(firstInPath, targetPath, isOverwrite);
			}
			finally
			{
				this.CleanupTempFiles();
			}
		}

		//************************************************************
		/// <summary>
		/// Execute conversion
		/// </summary>
		//************************************************************
		protected void ConvertCore(String inPath, String lastOutPath, bool isOverwrite)
		{
			// converted list
			HashSet<String> createdFiles = new HashSet<String>(StringComparer.OrdinalIgnoreCase);

			// check in file existence
			if(!File.Exists(inPath))
			{
				throw new AudConvFileNotFoundException(inPath);
			}

			// target path
			// firstInPath: D:\XXX\song.wav
			// lastOutFolder: E:\OutFolder
			// targetExt: .ogg
			// targetPath: "E:\OutFolder\" + "song" + ".ogg"
			String outFolder = Path.GetDirectoryName(lastOutPath);
			String targetExt = this.ConverterChain.Last().CoderConfig.ToType.GetSingleExt();
			String basePathWithoutExt = Path.ChangeExtension(lastOutPath, null);

			//---

			// skip or not
			if(!isOverwrite && File.Exists(lastOutPath))
			{
				throw new AudConvSkippedAlreadyExistException(lastOutPath);
			}

			// Each converter's output becomes the next one's input.
			String prevOutFile = inPath;
			String outFile = "";
			foreach(AudConverter converter in this.ConverterChain)
			{
				// Compared with case, so ".WAV" against ".wav" still runs the converter.
				if(Path.GetExtension(prevOutFile).Equals(converter.CoderConfig.ToType.GetSingleExt()))
				{
					// skip converting when the input extension is the same as destination extension
					outFile = prevOutFile;
					continue;
				}
				else
				{
					outFile = this.GetTempFile(converter.CoderConfig.ToType.GetSingleExt());

					converter.ConvertFile(prevOutFile, outFile, this.CancelToken);

					// additional files
					foreach(String addPath in converter.AdditionalCreatedFiles)
					{
						// Companion outputs are moved with the final file and also tracked as temp
						// files so they get cleaned up on failure.
						createdFiles.Add(addPath);
						this.TempFiles.Add(addPath);

						// skip or not
						if(!isOverwrite)
						{
							// A companion is named after the final output, e.g. "E:\Out\song" plus
							// ".lip".
							String fullPath = basePathWithoutExt + Path.GetExtension(addPath);
							if(File.Exists(fullPath))
							{
								throw new AudConvSkippedAlreadyExistException(fullPath);
							}
						}
					}

					prevOutFile = outFile;

					this.CancelCheck();
				}
			}

			//------------------------
			// generate converted file

			// check duplication of in/out
			if(outFile.Equals(inPath, StringComparison.OrdinalIgnoreCase))
			{
				throw new InvalidOperationException("in file == created file, something wrong");
			}

			// check duplication of out ext
			if(!targetExt.Equals(Path.GetExtension(outFile), StringComparison.OrdinalIgnoreCase))
			{
				throw new InvalidOperationException("in ext == created ext, something wrong");
			}

			// add sound file to the same list
			createdFiles.Add(outFile);



			// create destination folder (none to create for a bare file name in the current folder)
			if(!String.IsNullOrEmpty(outFolder)) Directory.CreateDirectory(outFolder);

			// move sound files from temp to destination
			foreach(String createdFile in createdFiles.Reverse())
			{
				String fullPath = basePathWithoutExt + Path.GetExtension(createdFile);

				if(File.Exists(fullPath))
				{
					if(!isOverwrite)
					{
						// Reports the main output path even when the conflict is a companion file.
						throw new AudConvSkippedAlreadyExistException(lastOutPath);
					}
					else
					{
						try
						{
							File.Delete(fullPath);
						}
						catch(Exception ex)
						{
							throw new AudConvCannotMoveOutputFileException(fullPath, ex.Message, ex);
						}
					}
				}

				try
				{
					// Moved files stay in TempFiles, but cleanup only attempts a delete that
					// ignores errors.
					File.Move(createdFile, fullPath);
				}
				catch(Exception ex)
				{
					throw new AudConvCannotMoveOutputFileException(fullPath, ex.Message, ex);
				}

				// Each job adds to CreatedFiles; the set is never cleared for this instance.
				this.CreatedFiles.Add(fullPath);
			}
		}

		#endregion
	}
}
