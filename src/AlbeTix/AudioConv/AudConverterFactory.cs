/*
 * Picks the AudConverter subclass for one coder config. Built-in modules are matched by command
 * name, and anything else is run as an external program. AudRouteConverter.Initialize calls Create
 * once for each config in the route's coder chain.
 */
using System;
using System.Linq;

using AlbeTix.AudioConv;
using AlbeTix.Misc;

namespace AlbeTix.AudioConv
{
	/// <summary>
	/// Factory of AudConverter
	/// </summary>
	public class AudConverterFactory
	{
		//==================================================================
		#region 構築・破棄
		//==================================================================
		//************************************************************
		/// <summary>
		/// Constructor
		/// </summary>
		//************************************************************
		public AudConverterFactory()
		{
		}

		#endregion


		//==================================================================
		#region プロパティ
		//==================================================================
		#endregion


		//==================================================================
		#region パブリックメソッド
		//==================================================================
		//************************************************************
		/// <summary>
		/// Create a AudConverter from config
		/// </summary>
		/// <exception cref="AudConvInvalidConfigException">Unexpected parameter of config</exception>
		//************************************************************
		public static AudConverter Create(AudConvCoderConfig coderConfig)
		{
			// BuiltIn alone decides between the in-process and external converters. For configs
			// that are not built in, nothing else is checked here.
			if(coderConfig.ModuleConfig.BuiltIn)
			{
				// Only one built-in name is recognized, and it is compared case-insensitively, so
				// "BUILTINFUZE" also matches.
				if(coderConfig.ModuleConfig.CmdName.Equals("builtInFuze", StringComparison.OrdinalIgnoreCase))
				{
					return new AudInternalFuzConverter(coderConfig);
				}
				else
				{
					// An unknown built-in is reported as a configuration error while the route is
					// being initialized, before any file is touched. The message shows the
					// module's ModuleName.
					throw new AudConvInvalidConfigException(String.Format("Built-in module {0} not found.", coderConfig.ModuleConfig.ModuleName));
				}
			}
			else
			{
				// All non-built-in configs get the external converter. That converter casts
				// ModuleConfig to AudConvExternalModuleConfig when it runs.
				return new AudExternalModuleConverter(coderConfig);
			}
		}

		#endregion
	}
}
