/*
 * Provides string-only versions of System.IO.Path helpers that accept both backslash and slash as
 * separators and ':' as the volume separator, without checking for invalid characters. The
 * extension and file-name methods scan backward from the end of the string. GetDirectoryName
 * relies on GetRootLength so that a drive or UNC root is never cut off. The class also checks
 * whether a file name or an extension is usable.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Text.RegularExpressions;

namespace AlbeTix.Misc
{
	//-----------------------------------------------------------

	public class BxPath
	{
		#region 定数の定義

		/// <summary>
		/// These are fixed Windows separators, whatever the host. AddFirstDirChar and
		/// AddLastDirChar instead add the platform's System.IO.Path.DirectorySeparatorChar.
		/// </summary>
		private const char DirectorySeparatorChar		= '\\';
		private const char AltDirectorySeparatorChar	= '/';
		private const char VolumeSeparatorChar			= ':';

		#endregion

        public static bool IsPathRooted(string path)
        {
            if (path != null)
            {
                int length = path.Length;
                // A drive-relative path such as "C:foo" also counts as rooted, since only the
                // position of the colon is checked.
                if ((length >= 1 && IsDirectorySeparator(path[0])) || (length >= 2 && (path[1] == VolumeSeparatorChar)))
				{
					return true;
				}
            }

            return false;
        }

		//----

		public static string AddFirstDirChar(string path)
		{
			if (path == null)
			{
				throw new ArgumentNullException("paths");
			}

			if (path.Length == 0 || IsFirstDirChar(path))
			{
				return path;
			}

			return System.IO.Path.DirectorySeparatorChar + path;
		}

		public static string AddLastDirChar(string path)
		{
			if (path == null)
			{
				throw new ArgumentNullException("paths");
			}

			if (path.Length == 0 || IsLastDirChar(path))
			{
				return path;
			}

			return path + System.IO.Path.DirectorySeparatorChar;
		}

		//----

		public static string RemoveFirstDirChar(string path)
		{
			if (path == null)
			{
				throw new ArgumentNullException("paths");
			}

			int length = path.Length;
			// Removes one separator only, so a path starting with two separators keeps one.
			if ((length >= 1) && (IsDirectorySeparator(path[0])))
			{
				path = path.Substring(1);
			}

			return path;
		}

		public static string RemoveLastDirChar(string path)
		{
			if (path == null)
			{
				throw new ArgumentNullException("paths");
			}

			int length = path.Length;
			if ((length >= 1) && (IsDirectorySeparator(path[length - 1])))
			{
				path = path.Substring(0, length - 1);
			}

			return path;
		}

		//----

		public static bool IsFirstDirChar( string path )
		{
			if( path != null && path.Length >= 1 && IsDirectorySeparator(path[0]) )
			{
				return true;
			}
			return false;
		}

		public static bool IsLastDirChar( string path )
		{
			if( path != null )
			{
				var length = path.Length;
				if( length >= 1 && IsDirectorySeparator(path[length - 1]) )
				{
					return true;
				}
			}
			return false;
		}

		//--------------------

		public static bool IsExtension( string path, string ext )
		{
			// GetExtension keeps the dot, so ext must include it too: IsExtension("a.txt", ".TXT")
			// is true, but IsExtension("a.txt", "txt") is false.
			var path_ext = GetExtension( path );
			if( string.IsNullOrEmpty(path_ext) && string.IsNullOrEmpty(ext) )
			{
				return true;
			}
			if( string.IsNullOrEmpty(path_ext) || string.IsNullOrEmpty(ext) )
			{
				return false;
			}
			return path_ext.Equals(ext, StringComparison.OrdinalIgnoreCase);
		}

		public static bool HasExtension( string path )
		{
			if( path != null )
			{
				var i = path.Length;
				// The backward scan stops at a separator or colon, so "a.b\c" has no extension; a
				// trailing dot, as in "file.", also gives false.
				while( --i >= 0 )
				{
					var ch = path[i];
					if( ch == '.' )
					{
						if( i != path.Length - 1 )
						{
							return true;
						}
						return false;
					}
					if( ch == DirectorySeparatorChar || ch == AltDirectorySeparatorChar || ch == VolumeSeparatorChar )
					{
						break;
					}
				}
			}
			return false;
		}

		//--------------------

        private static string CombineInner(string path1, string path2)
        {
			// Unlike Combine, this adds no separator after a path1 ending in ':', so "C:" and "x"
			// give "C:x".
			if( path2.Length == 0 )
			{
				return path1;
			}

			if( path1.Length == 0 )
			{
				return path2;
			}

			var ch = path1[path1.Length - 1];
			if( (ch != DirectorySeparatorChar) && (ch != AltDirectorySeparatorChar) && (ch != VolumeSeparatorChar) )
			{
				return path1 + DirectorySeparatorChar + path2;
			}

			return path1 + path2;
        }

		//----

		public static string Combine(params string[] paths)
		{
			var sb = new StringBuilder();

			foreach( var item in paths )
			{
				if( item == null || item.Length == 0 ) continue;

				var index = sb.Length;
				// Only the end of the buffer is checked: "a" and "\b" give "a\\b", "C:" and "x"
				// give "C:\x", and a rooted later part does not restart the path as Path.Combine
				// would.
				if( index >= 1 && !IsDirectorySeparator(sb[index-1]))
				{
					sb.Append('\\');
				}
				sb.Append( item );
			}

			return sb.ToString();
		}

        private static bool IsDirectorySeparator(char c)
        {
            return ((c == DirectorySeparatorChar) || (c == AltDirectorySeparatorChar));
        }

        private static int GetRootLength(string path)
        {
            int rootLength = 0;
            int length = path.Length;
            if ((length >= 1) && IsDirectorySeparator(path[0]))
            {
                rootLength = 1;
                if ((length >= 2) && IsDirectorySeparator(path[1]))
                {
                    rootLength = 2;
                    int separatorsLeft = 2;
                    // For "\\server\share\x", the loop passes "server" and the separator after it,
                    // then stops at the separator after "share", giving 14. "C:\x" gives 3, and
                    // "\x" gives 1.
                    while ((rootLength < length) && (!IsDirectorySeparator(path[rootLength]) || (--separatorsLeft > 0)))
                    {
                        rootLength++;
                    }
                }
            }
            else if ((length >= 2) && (path[1] == VolumeSeparatorChar))
            {
                rootLength = 2;
                if ((length >= 3) && IsDirectorySeparator(path[2]))
                {
                    rootLength++;
                }
            }
            return rootLength;
        }

		public static string GetDirectoryName(string path)
		{
			if (path != null)
			{
				int rootLength = GetRootLength(path);
				int index = path.Length;
				if (index > rootLength)
				{
					index = path.Length;
					if (index == rootLength)
					{
						return null;
					}
					// Scans back to the last separator above the root. "C:\a\b.txt" gives "C:\a";
					// "C:\a" gives "C:\" because the root is kept; "C:\" itself gives null; a bare
					// "abc" gives an empty string rather than null.
					while ((index > rootLength) && (path[--index] != DirectorySeparatorChar && path[index] != AltDirectorySeparatorChar))
					{
					}
					return path.Substring(0, index);
				}
			}

			return null;
		}

		public static string GetFileName(string path)
		{
			if (path != null)
			{
				int length = path.Length;
				int index = length;
				while (--index >= 0)
				{
					char ch = path[index];

					if ((ch == DirectorySeparatorChar || ch == AltDirectorySeparatorChar) || ch == VolumeSeparatorChar)
					{
						// A colon also ends the scan, so "C:x.txt" gives "x.txt". With no
						// separator, the whole string is returned.
						return path.Substring(index + 1, (length - index) - 1);
					}
				}
			}

			return path;
		}

		public static string GetFileNameWithoutExtension(string path)
		{
			// Taking the file name first keeps a dot in a folder name from counting. Only the last
			// dot is cut, so "a.tar.gz" gives "a.tar" and ".cfg" gives an empty string.
			path = GetFileName(path);

			if (path != null)
			{
				int startIndex;
				if ((startIndex = path.LastIndexOf('.')) == -1)
				{
					return path;
				}

				return path.Substring(0, startIndex);
			}

			return null;
		}

		public static string GetExtension(string path)
		{
			if (path == null)
			{
				return null;
			}

			int length = path.Length;
			int index = length;
			while (--index >= 0)
			{
				char ch = path[index];

				if (ch == '.')
				{
					if (index != length - 1)
					{
						return path.Substring(index, length - index);
					}

					// A trailing dot yields an empty string, the same as a name without a dot.
					return string.Empty;
				}

				if ((ch == DirectorySeparatorChar) || (ch == AltDirectorySeparatorChar) || (ch == VolumeSeparatorChar))
				{
					break;
				}
			}

			return "";
		}

		public static string ChangeExtension(string path, string extension)
		{
			if (path != null)
			{
				string str = path;
				int index = path.Length;
				while (--index >= 0)
				{
					char ch = path[index];

					if (ch == '.')
					{
						str = path.Substring(0, index);
						break;
					}

					if (ch == BxPath.DirectorySeparatorChar || ch == BxPath.AltDirectorySeparatorChar || ch == BxPath.VolumeSeparatorChar)
					{
						break;
					}
				}

				// A null extension only strips the old one. "a.txt" with "md" gives "a.md", with
				// "" gives "a.", and an empty path stays empty.
				if (extension != null && path.Length != 0)
				{
					if (extension.Length == 0 || extension[0] != '.')
					{
						str = str + ".";
					}

					str = str + extension;
				}

				return str;
			}

			return null;
		}

		public static bool HasDirectory( string path )
		{
			if( path != null )
			{
				for( int index=0; index<path.Length; index++ )
				{
					// A colon alone, as in "C:x", does not count as a directory.
					if( IsDirectorySeparator(path[index]) )
					{
						return true;
					}
				}
			}
			return false;
		}

		//----

		public static bool IsValidExtension( string ext )
		{
			// 拡張子として使用できるかを確かめる
			if( ext.Length < 2
			 || ext.Any( c => Path.GetInvalidFileNameChars().Contains(c) )
			 || !ext.StartsWith(".")
			 || ext.EndsWith(".")
			 || ext.Skip(1).All( c => c=='.' ) )
			{
				// Reached when ext is shorter than two characters, holds an invalid file-name
				// character, lacks a leading dot, ends with a dot, or has only dots after the
				// first. ".txt" passes; "txt", "." and ".a." do not.
				return false;
			}
			return true;
		}


		//----

		static readonly Regex InvalidFileNameRegex = new Regex(@"[\x00-\x1f<>:""/\\|?*]|^(CON|PRN|AUX|NUL|COM[0-9]|LPT[0-9]|CLOCK\$)(\.|$)|[\. ]$", RegexOptions.IgnoreCase);

		/// <summary>
		/// The pattern rejects control characters and &lt; &gt; : " / \ | ? *, reserved device
		/// names such as CON or COM1 alone or before a dot, and a trailing dot or space, all
		/// ignoring case. A null name makes IsMatch throw.
		/// </summary>
		public static bool IsValidFileName( string filename )
		{
			return !InvalidFileNameRegex.IsMatch( filename );
		}
	}

}
