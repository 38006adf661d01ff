/*
 * Finds Skyrim's folders on this machine and maps a plugin file to the archive files that go with
 * it. Each folder lookup returns "" instead of a path when the registry entry or directory is
 * missing, so callers test Length rather than null.
 */
#region using
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using Microsoft.Win32;

using AlbeTix.Misc;
#endregion

namespace AlbeTix.Tes
{
	public class TesUtils
	{
		private static string _skyrimInstallFolder = "";

		public static string GetSkyrimInstallFolder()
		{
			if (_skyrimInstallFolder.Length > 0) { return _skyrimInstallFolder; }

			RegistryKey regKey = null;

			// The native registry view is tried first, then the Wow6432Node view where 32-bit
			// program entries live on 64-bit Windows.
			regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Bethesda Softworks\skyrim", false);
			if (regKey == null)
			{
				regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Bethesda Softworks\skyrim", false);
			}

			if (regKey == null) { return ""; }

			var key = (string)regKey.GetValue("installed path");
			regKey.Close();
			if (key == null) { return ""; }
			// The trimmed value goes through BxPath.RemoveLastDirChar and is returned only if that
			// directory exists.
			key = BxPath.RemoveLastDirChar(key.Trim());

			if (Directory.Exists(key))
			{
				return key;
			}
			return "";
		}

		public static string GetSkyrimModDataFolder()
		{
			var installpath = GetSkyrimInstallFolder();
			if (installpath.Length > 0)
			{
				return Path.Combine(installpath, "Data");
			}
			return "";
		}

		public static string GetSkyrimIniFolder()
		{
			// Resolves to the user's Documents folder plus My Games\Skyrim.
			var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"My Games\Skyrim");
			if (Directory.Exists(path))
			{
				return path;
			}
			return "";
		}

		public static string GetSkyrimAppDataFolder()
		{
			var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Skyrim");
			if (Directory.Exists(path))
			{
				return path;
			}
			return "";
		}

		public static string GetSkyrimIniLanguage()
		{
			string path, lang;

			path = TesUtils.GetSkyrimIniFolder();
			if (string.IsNullOrEmpty(path))
			{
				return "";
			}

			path = Path.Combine(path, "Skyrim.ini");

			BxResFile ini = new BxResFile(false, "=", false);	// Not case sensitive, separator =
			ini.Load(path, Encoding.Default);

			lang = ini.GetString("General", "sLanguage", "").Trim().ToLower();
			if (lang.Length > 0)
			{
				// Capitalizes only the first letter after lowering, e.g. " ENGLISH " becomes
				// "English".
				lang = lang.Substring(0, 1).ToUpper() + lang.Substring(1);
			}

			return lang;
		}

		public static bool IsEsmEspFileName(string path)
		{
			string ext = Path.GetExtension(path);

			if (ext.Equals(".esm", StringComparison.OrdinalIgnoreCase) ||
				ext.Equals(".esp", StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}
			return false;
		}

		public static HashSet<string> GetEsmEspsBsaFiles(string path)
		{
			var GameBsaFiles = new string[] {
				"Skyrim - Misc.bsa",
				"Skyrim - Shaders.bsa",
				"Skyrim - Textures.bsa",
				"Skyrim - Interface.bsa",
				"Skyrim - Animations.bsa",
				"Skyrim - Meshes.bsa",
				"Skyrim - Sounds.bsa",
				"Skyrim - Voices.bsa",
				"Skyrim - VoicesExtra.bsa"
			};

			// Case-insensitive, so names differing only in case count once.
			var files = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

			// Skyrim.esm maps to the nine base-game archives beside it; any other .esm or .esp
			// maps to its own name with .bsa, e.g. Foo.esp to Foo.bsa; other files give an empty
			// set.
			if (TesUtils.IsEsmEspFileName(path))
			{
				if (Path.GetFileName(path).Equals("Skyrim.esm", StringComparison.OrdinalIgnoreCase))
				{
					foreach (var s in GameBsaFiles)
					{
						files.Add(Path.Combine(Path.GetDirectoryName(path), s));
					}
				}
				else
				{
					files.Add(Path.ChangeExtension(path, ".bsa"));
				}
			}
			return files;
		}

		public static bool IsInSkyrimDataFolder(string path)
		{
			var skyrimdatapath = TesUtils.GetSkyrimModDataFolder();
			skyrimdatapath = BxPath.RemoveLastDirChar(skyrimdatapath);
			if (skyrimdatapath.Length > 0)
			{
				// Only files directly in Data match, so a file in a subfolder of Data returns
				// false. The result is also false when the Data folder can't be found.
				if(skyrimdatapath.Equals(BxPath.GetDirectoryName(path), StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}

			return false;
		}
	}
}
