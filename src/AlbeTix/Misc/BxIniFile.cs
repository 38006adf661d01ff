using System.Text;

namespace AlbeTix.Misc
{
    //-----------------------------------------------------------
    // ini ファイルの読み込みクラス

    class BxIniFile
    {
		/// <summary>
		/// Holds the single shared instance. SetFileName must be called before any getter,
		/// otherwise m_iniObj is null.
		/// </summary>
		static BxIniFileInstance m_iniObj;

		#region 事前設定
		/// <summary>
		/// Sets the target file. A name with no folder is resolved against the exe folder.
		/// </summary>
		public static void SetFileName( string iniFile )
		{
			m_iniObj = new BxIniFileInstance( iniFile );
		}
		#endregion

		#region ini ファイルから文字列読み込み
		/// <summary>
		/// INIファイルから文字列を取得します
		/// </summary>
		/// <param name="section">セクション名</param>
		/// <param name="entry">エントリー名</param>
		/// <param name="defValue">データがなかった時に返す文字列</param>
		/// <returns>失敗時defValueをそのまま返す</returns>
		public static string GetString( string section, string entry, string defValue )
		{
			// All access goes through the shared instance, so every caller reads the same file.
			return m_iniObj.GetString( section, entry, defValue );
		}
		#endregion

		#region ini ファイルから int 読み込み
		/// <summary>
		/// INIファイルから整数値を取得します
		/// </summary>
		/// <param name="section">セクション名</param>
		/// <param name="entry">エントリー名</param>
		/// <param name="defValue">データがなかった時に返す値</param>
		/// <returns>失敗時defValueをそのまま返す</returns>
		public static int GetInt( string section, string entry, int defValue )
		{
			// Returns the default when the entry is missing.
			return m_iniObj.GetInt( section, entry, defValue );
		}
		#endregion

		#region ini ファイルからエントリー名一覧の取得
		/// <summary>
		/// INIファイルからエントリー名全てをstring[]に格納して返します
		/// </summary>
		/// <param name="section">セクション名</param>
		/// <returns>無いまたはエントリー名がない時 はnull が帰る</returns>
		public static string [] GetEntries( string section )
		{
			// Returns null when the section is missing or has no entries.
			return m_iniObj.GetEntries( section );
		}
		#endregion

		#region ini ファイルへ文字列書き込み
		/// <summary>
		/// INIファイルへ値を書き込みます。
		/// </summary>
		/// <param name="section">セクション名</param>
		/// <param name="entry">エントリー名</param>
		/// <param name="value">書き込む文字列データ</param>
		public static void WriteString( string section, string entry, string value )
		{
			// Writes at once to the file set by SetFileName.
			m_iniObj.WriteString( section, entry, value );
		}
		#endregion

    }
}
