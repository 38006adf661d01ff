/*
 * Reads and writes one INI file through the Windows profile functions in kernel32. SetFileName
 * fixes the path once, and every read or write passes that path to the API. Reads return the given
 * default when the entry is missing.
 */
using System;
using System.Text;
using System.Reflection;
using System.Runtime.InteropServices;
using System.IO;

namespace AlbeTix.Misc
{
    //-----------------------------------------------------------
    // 直接呼び出さずに、BxIniFileを通じてアクセスする

    class BxIniFileInstance
    {
		#region Win32API アクセスライブラリ
		[DllImport("KERNEL32.DLL")]
		private static extern uint GetPrivateProfileString(
			string lpAppName, string lpKeyName, string lpDefault,
			StringBuilder lpReturnedString, uint nSize, string lpFileName);

		/// <summary>
		/// The ANSI entry point with a byte buffer is used because a null key name makes the API
		/// return all key names as null-separated strings, which a StringBuilder would cut at the
		/// first null.
		/// </summary>
		[DllImport("KERNEL32.DLL", EntryPoint="GetPrivateProfileStringA")]
		private static extern uint GetPrivateProfileStringByByteArray(
			string lpAppName, string lpKeyName, string lpDefault,
			byte[] lpReturnedString, uint nSize, string lpFileName);

		[DllImport("KERNEL32.DLL", EntryPoint="GetPrivateProfileInt")]
		private static extern uint GetPrivateProfileInt(
			string lpAppName, string lpKeyName, int nDefault, string lpFileName);

		[DllImport("KERNEL32.DLL")]
		private static extern uint WritePrivateProfileString(
			string lpAppName, string lpKeyName, string lpString, string lpFileName);
		#endregion

		string	m_fileName = "";

		public BxIniFileInstance( string iniFile )
		{
			SetFileName( iniFile );
		}

		//--------------------------------
		// 読み書き対象のファイルを指定する

		public void SetFileName( string iniFile )
		{
			if( string.IsNullOrEmpty(iniFile) )
			{
				m_fileName = "";
				return;
			}

			var folder = Path.GetDirectoryName( iniFile );
			// Only a bare file name is moved to the entry assembly's folder; "sub\x.ini" has a
			// folder part and stays relative to the current directory.
			if( string.IsNullOrEmpty(folder) )
			{
				// ini ファイルが指定されて、フォルダ指定がなければ、
				// とりあえず exe フォルダからの相対指定とみなす
				iniFile = Path.Combine( Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), iniFile );
 			}

			m_fileName = iniFile;
		}

		#region ini ファイルから文字列読み込み
		public string GetString( string section, string entry, string defValue )
		{
			// The API truncates values longer than the 4096-character buffer.
			StringBuilder sb = new StringBuilder( 4096 );
			GetPrivateProfileString( section, entry, defValue, sb, (uint)sb.Capacity, m_fileName );
			return sb.ToString();
		}
		#endregion

		#region ini ファイルから int 読み込み
		public int GetInt( string section, string entry, int defValue )
		{
			return (int)GetPrivateProfileInt( section, entry, defValue, m_fileName );
		}
		#endregion

		#region ini ファイルからエントリー名一覧の取得
		public string [] GetEntries( string section )
		{
			byte [] buf = new byte[8192];
			uint result = GetPrivateProfileStringByByteArray( section, null, "", buf, (uint)buf.Length, m_fileName );
			if( result == 0 )
			{
				return null;
			}
			// Keys a and b fill the buffer as "a\0b\0\0" with a result of 4. Dropping the last
			// terminator leaves "a\0b", which splits into a and b. Encoding.Default decodes the
			// ANSI bytes.
			return Encoding.Default.GetString( buf, 0, (int)result-1 ).Split( new[]{'\0'} );
		}
		#endregion

		#region ini ファイルへ文字列書き込み
		public void WriteString( string section, string entry, string value )
		{
			WritePrivateProfileString( section, entry, value, m_fileName );
		}
		#endregion

    }

}
