/*
 * Finds data files either in a folder beside the running assembly or among its embedded manifest
 * resources. A file name becomes a resource name by prefixing the assembly name and turning folder
 * separators into dots. Opening a file tries the disk first and falls back to the resource.
 * Listing merges the names from both sources into one sorted, case-insensitive set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace AlbeTix.Misc
{
	//-----------------------------------------------------------
	// 実行ディレクトリにある、データファイルの参照

	public class AlbeTixDataFile
	{
		/// <summary>
		/// Default folder used when a method gets dataFolder as null. An empty string instead means
		/// the assembly folder itself, with no folder part in the resource name.
		/// </summary>
		public static string DataFolderName = "Data";

		static string GetAppName()
		{
			var assembly	= Assembly.GetExecutingAssembly();
			return assembly.GetName().Name;
		}
		static string GetAppFolder()
		{
			var assembly	= Assembly.GetExecutingAssembly();
			return Path.GetDirectoryName( assembly.Location );
		}

		//----------------------------------------

		public static string GetDataFilePath( string filename, string dataFolder = null )
		{
			if( dataFolder == null ) dataFolder = DataFolderName;

			return Path.Combine( GetAppFolder(), dataFolder, filename );
		}

		public static string GetDataResPath( string filename, string dataFolder = null )
		{
			if( dataFolder == null ) dataFolder = DataFolderName;

			// For assembly name AlbeTix, folder "Data\Sub" and file "x.txt", this yields
			// "AlbeTix.Data.Sub.x.txt".
			var resPath = string.Format( "{0}.{1}{2}",	GetAppName(),
														(dataFolder.Length>0) ? dataFolder.Replace('\\', '.').Replace('/', '.') +"." : "",
														filename );

			// 大文字小文字が統一されていないケースがあるので
			foreach( var item in Assembly.GetExecutingAssembly().GetManifestResourceNames() )
			{
				// If no resource matches even when case is ignored, the built name is returned
				// unchanged, and the later resource lookup finds nothing.
				if( item.Equals(resPath, StringComparison.OrdinalIgnoreCase) )
				{
					resPath = item;
					break;
				}
			}

			return resPath;
		}

		public static Stream GetDataFileStream( string filename, string dataFolder = null )
		{
			Stream stream = null;

			// ・実行フォルダに存在したら
			try
			{
				// Any failure to open the disk file, a missing file included, is swallowed so that
				// the resource lookup runs. FileShare.ReadWrite lets the file open while another
				// process has it open for writing.
				stream = new FileStream( GetDataFilePath(filename, dataFolder), FileMode.Open, FileAccess.Read, FileShare.ReadWrite );
			}
			catch( Exception ){}

			// ・リソースにあったら（実行フォルダが優先される）
			if( stream == null )
			{
				stream = Assembly.GetExecutingAssembly().GetManifestResourceStream( GetDataResPath(filename, dataFolder) );
			}

			return stream;
		}

		/// <summary>
		/// Returns null when neither source has the file. The stream is disposed once Load has read
		/// it.
		/// </summary>
		public static BxResFile GetDataResFile( string filename, string dataFolder = null )
		{
			using( var stream = GetDataFileStream(filename, dataFolder) )
			{
				if( stream == null )
				{
					// BxResFileの生成に失敗
					return null;
				}

				var resFile = new BxResFile( false, "=", false );
				resFile.Load( stream );
				return resFile;
			}
		}

		/// <summary>
		/// filePattern is a regular expression matched against the whole name after the folder
		/// part, not a wildcard; the default ".*" takes every name.
		/// </summary>
		public static List<string> GetDataFileList( string filePattern = ".*", string dataFolder = null )
		{
			var set = new SortedSet<string>( StringComparer.OrdinalIgnoreCase );

			if( dataFolder == null ) dataFolder = DataFolderName;

			//--------- リソース
			{
				var assembly	= Assembly.GetExecutingAssembly();
				var resNames	= assembly.GetManifestResourceNames();

				// Folder 部
				var path		= assembly.GetName().Name +".";
				path			+= (dataFolder.Length>0) ? dataFolder.Replace('\\', '.').Replace('/', '.') +"." : "";

				// 正規表現パターン
				var pattern		= "^" + Regex.Escape(path) + filePattern + "$";

				foreach( var resName in resNames )
				{
					if( Regex.IsMatch(resName, pattern, RegexOptions.IgnoreCase) )
					{
						var filename	= resName.Substring( path.Length );
						if( filename.Length > 0 )
						{
							set.Add( filename );
						}
					}
				}
			}

			//--------- フォルダ

			{
				var path = GetAppFolder();
				if( dataFolder.Length> 0 )
				{
					path = Path.Combine( GetAppFolder(), dataFolder );
				}
				path = BxPath.AddLastDirChar( path );

				// 正規表現パターン
				var pattern		= "^" + filePattern + "$";

				if( Directory.Exists(path) )
				{
					// フォルダ内のファイル一覧取得
					var filenames		= Directory.EnumerateFiles( path, "*", SearchOption.TopDirectoryOnly );

					foreach( var fullname in filenames )
					{
						// path ends with a separator, so cutting off its length leaves just the
						// file name.
						var filename	= fullname.Substring( path.Length );
						if( filename.Length > 0 && Regex.IsMatch(filename, pattern, RegexOptions.IgnoreCase) )
						{
							set.Add( filename );
						}
					}
				}
			}

			return set.ToList();
		}
	}
}
