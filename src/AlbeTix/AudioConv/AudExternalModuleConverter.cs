/*
 * Performs one conversion step by launching the configured external program with an argument
 * string built from the input and output paths. Any nonzero exit code counts as failure.
 * AudConverter.ConvertFile checks both extensions before calling the override here, and the route
 * converter's cancellation token is passed on to Launch.
 */
using System;
using System.Threading;

using AlbeTix.AudioConv;
using AlbeTix.Misc;

namespace AlbeTix.AudioConv
{
	/// <summary>
	/// Converter using external modules.
	/// </summary>
	public class AudExternalModuleConverter : AudConverter
	{
		//==================================================================
		#region 構築・破棄
		//==================================================================
		//************************************************************
		/// <summary>
		/// Constructor
		/// </summary>
		//************************************************************
		public AudExternalModuleConverter(AudConvCoderConfig coderConfig) : base(coderConfig)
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
		/// Execute file conversion
		/// </summary>
		/// <exception cref="NotSupportedException">Unsupported conversion</exception>
		/// <exception cref="AudConvConversionException">Unable to convert the file</exception>
		//************************************************************
		protected override void OnConvertFile(String fromPath, String toPath, CancellationToken? cancelToken = null)
		{
			// Any ModuleConfig that is not an AudConvExternalModuleConfig makes this cast throw
			// InvalidCastException. The factory builds this class only for configs that are not
			// built in.
			AudConvExternalModuleConfig moduleConfig = (AudConvExternalModuleConfig)this.CoderConfig.ModuleConfig;
			// The same argument string is used both to launch the program and, on failure, in the
			// error report.
			String arg = this.CoderConfig.SettingConfig.GetCommandArg(fromPath, toPath);
			String stdout = "";
			// Launch returns the exit code and fills stdout with the program's output text, which
			// is carried into the exception when the step fails.
			int ret = moduleConfig.Launch(arg, out stdout, cancelToken);
			if(ret != 0)
			{
				// The exception records the command name, executable, arguments, both paths, the
				// exit code and the output text.
				throw new AudConvCommandErrorException(moduleConfig.CmdName, moduleConfig.ExePath, arg, fromPath, toPath, ret, stdout);
			}
		}

		#endregion


		//==================================================================
		#region プライベートメソッド
		//==================================================================
		#endregion
	}
}
