/*
 * Packs or unpacks FUZ sound containers in process through TesFuzUtil, optionally carrying a
 * companion .lip file with the sound. The setting's command argument, read with empty paths,
 * selects the lip mode: "withoutLip", "withLip" or "necessaryLip". The two extension hooks report
 * .lip as optional or necessary. AudRouteConverter then copies or extracts the lip into the temp
 * folder under the same base name as the temporary input, and fails early when a necessary lip is
 * missing. When decoding, an extracted lip path is added to AdditionalCreatedFiles, and the route
 * converter then moves it to the destination next to the sound.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

using AlbeTix.AudioConv;
using AlbeTix.Tes;

namespace AlbeTix.AudioConv
{
	/// <summary>
	/// Converter of Skyrim FUZ
	/// </summary>
	public class AudInternalFuzConverter : AudConverter
	{
		//==================================================================
		#region 構築・破棄
		//==================================================================
		//************************************************************
		/// <summary>
		/// Constructor
		/// </summary>
		//************************************************************
		public AudInternalFuzConverter(AudConvCoderConfig coderConfig) : base(coderConfig)
		{
		}

		#endregion


		//==================================================================
		#region プロパティ
		//==================================================================
		#endregion


		//==================================================================
		#region オーバーライド / 仮想メソッド
		//==================================================================
		//************************************************************
		/// <summary>
		/// Extensions optional for conversion input.
		/// </summary>
		/// <param name="firstInPath">submitted first audio file path</param>
		/// <returns>Extensions optional for conversion input.</returns>
		//************************************************************
		protected override List<String> OnGetOptionalInputExts(String firstInPath)
		{
			List<String> extArray = new List<String>();
			// Only encoding reads an existing lip. Decoding writes one, so it needs no extra
			// input.
			if(this.CoderConfig.IsEncoder)
			{
				// The argument is used as a mode word rather than a command line, so empty paths
				// are passed and the comparison ignores case.
				if(this.CoderConfig.SettingConfig.GetCommandArg("", "")
					.Equals("withLip", StringComparison.OrdinalIgnoreCase))
				{
					// With "withLip" the route converter copies the lip when it exists and carries
					// on without it when it does not.
					extArray.Add(".lip");
				}
			}

			return extArray;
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
		protected override List<String> OnGetNecessaryInputExts(String firstInPath)
		{
			List<String> extArray = new List<String>();
			if(this.CoderConfig.IsEncoder)
			{
				// With "necessaryLip" the route converter stops with
				// AudConvNecessaryFileMissingException before any conversion when the lip is
				// absent.
				if(this.CoderConfig.SettingConfig.GetCommandArg("", "")
					.Equals("necessaryLip", StringComparison.OrdinalIgnoreCase))
				{
					extArray.Add(".lip");
				}
			}

			return extArray;
		}

		//************************************************************
		/// <summary>
		/// Execute file conversion
		/// </summary>
		/// <exception cref="NotSupportedException">Unsupported conversion</exception>
		/// <exception cref="AudConvConversionException">Unable to convert the file</exception>
		//************************************************************
		protected override void OnConvertFile(String fromPath, String toPath, CancellationToken? cancelToken = null)
		{
			// retrieve lip
			String argStr = this.CoderConfig.SettingConfig.GetCommandArg("", "");
			// Any argument other than the three known words leaves both flags false, which behaves
			// like "withoutLip".
			bool useAuxLipFile = false;
			bool requireAuxLipFile = false;
			if(argStr.Equals("withoutLip", StringComparison.OrdinalIgnoreCase))
			{
				useAuxLipFile = requireAuxLipFile = false;
			}
			else if(argStr.Equals("withLip", StringComparison.OrdinalIgnoreCase))
			{
				useAuxLipFile = true;
				requireAuxLipFile = false;
			}
			else if(argStr.Equals("necessaryLip", StringComparison.OrdinalIgnoreCase))
			{
				useAuxLipFile = requireAuxLipFile = true;
			}

			// IsEncoder picks the direction: encoding builds toPath as a FUZ from fromPath, and
			// decoding extracts fromPath into toPath.
			if(this.CoderConfig.IsEncoder)
			{
				String lipPath = null;
				if(useAuxLipFile)
				{
					// get aux lip file
					lipPath = Path.ChangeExtension(fromPath, ".lip");
					// The lip is looked up beside this converter's own input path. For example,
					// fromPath "tmp\abc.wav" gives "tmp\abc.lip".
					if(!File.Exists(lipPath))
					{
						if(requireAuxLipFile)
						{
							throw new AudConvNecessaryFileMissingException(lipPath);
						}
						else
						{
							// A missing optional lip is passed to CreateFuz as null.
							lipPath = null;
						}
					}
				}

				// create fuz
				TesFuzUtil.CreateFuz(toPath, fromPath, lipPath);
			}
			else
			{
				String lipPath = null;
				if(useAuxLipFile)
				{
					// The lip goes beside the temporary output, so "tmp\abc.wav" gives
					// "tmp\abc.lip". The route converter later moves it to the target's base name
					// with the .lip extension.
					lipPath = Path.ChangeExtension(toPath, ".lip");
				}

				// extract fuz
				bool lipExtracted = TesFuzUtil.ExtractFuz(fromPath, toPath, lipPath, true);
				// ExtractFuz reports whether a lip was written, and only then is its path
				// recorded. The route converter therefore never tries to move a lip that was never
				// created.
				if(useAuxLipFile && lipExtracted)
				{
					// save lip path
					this.AdditionalCreatedFiles.Add(lipPath);
				}
			}
		}

		#endregion


		//==================================================================
		#region プライベートメソッド
		//==================================================================
		#endregion
	}
}
