/*
 * Builds the table of enabled conversion modules for a category from the resource file. Module
 * names are the entries of the Modules section, prefixed with the category and a dot when one is
 * given. Each entry with a non-zero value becomes a built-in or external module, depending on the
 * builtIn flag in its own Module section. It is added only when its LoadConfig succeeds. Passing
 * an existing dictionary lets several categories accumulate into one table.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using AlbeTix.Misc;


namespace AlbeTix.AudioConv
{
	/// <summary>
	/// 構成情報の読み込み
	/// </summary>
	//-------------------------------------------------------------------

	public class AudConvConfigLoader
	{
		//-------------------------------------------------------------------

		public static Dictionary<string, AudConvModuleConfig> LoadModules(
				BxResFile	resFile,			// [i] リソース情報オブジェクト
				string		category,			// [i] カテゴリ名
				Dictionary<string, AudConvModuleConfig> convModules = null)
				//[o] 変換モジュールのディクショナリ モジュール名 -> AudConvModuleConfig
		{
			if( convModules == null ) {
				convModules = new Dictionary<string, AudConvModuleConfig>(StringComparer.OrdinalIgnoreCase);
			}

			string	section = "Modules";
			if( !string.IsNullOrEmpty(category) ) {
				section = category + '.' + section;
			}

			foreach( var moduleName in resFile.GetEntries(section) ) {
				// モジュールが有効であること
				if( resFile.GetInt(section, moduleName, 0) == 0 ) {
					continue;
				}

				AudConvModuleConfig module;
				if(resFile.GetBool(category + ".Module." + moduleName, "builtIn", false)) {
					module = new AudConvModuleConfig(category, moduleName);
				}
				else {
					module = new AudConvExternalModuleConfig(category, moduleName);
				}

				if( module.LoadConfig(resFile) ) {
					// Add throws on a name already present, and the default dictionary compares
					// names case-insensitively.
					convModules.Add(moduleName, module);
				}
			}

			return convModules;
		}
	}
}
