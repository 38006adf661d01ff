using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;

namespace AlbeTix.Misc
{
	//-----------------------------------------------------------
	// 翻訳テキストの参照
	// テキストは "$Key,Default" の形で渡し、翻訳ファイル (Res/Trns_<Language>.txt) に
	// $Key があればその値、なければ Default を返す。
	// セクションなしのエントリが Get 用、[セクション] 付きは EvaluateSection/GetRawSection 用。

	public static class Trns
	{
		public const string FileFolder = "Res";
		const string FilePrefix = "Trns_";
		const string FileExt = ".txt";

		static BxResFile m_resFile = new BxResFile();

		/// <summary>
		/// Loads the translation file of the language; an unknown language or no file leaves every
		/// text at its default.
		/// </summary>
		public static void Initialize( string language )
		{
			BxResFile resFile = null;
			if( !string.IsNullOrEmpty(language) )
			{
				resFile = AlbeTixDataFile.GetDataResFile( FilePrefix + language + FileExt, FileFolder );
			}
			m_resFile = resFile ?? new BxResFile();
		}

		public static List<string> GetLanguageList()
		{
			return AlbeTixDataFile.GetDataFileList( Regex.Escape(FilePrefix) + ".+" + Regex.Escape(FileExt), FileFolder )
				.Select( name => name.Substring(FilePrefix.Length, name.Length - FilePrefix.Length - FileExt.Length) )
				.ToList();
		}

		/// <summary>
		/// unescape decodes escapes such as \n in a translated text read from the file.
		/// </summary>
		public static string Get( string text, bool unescape = true )
		{
			bool available;
			return EvaluateSection( "", text, out available, unescape );
		}

		public static string GetFormat( string text, params object[] args )
		{
			return string.Format( Get(text), args );
		}

		/// <summary>
		/// Evaluates "$Key,Default" in the section; text without the "$" form comes back as it is.
		/// available says a translation was found.
		/// </summary>
		public static string EvaluateSection( string section, string text, out bool available, bool unescape = true )
		{
			available = false;
			if( string.IsNullOrEmpty(text) || text[0] != '$' )
			{
				return text;
			}

			var comma = text.IndexOf( ',' );
			var key = (comma < 0) ? text : text.Substring( 0, comma );
			var defValue = (comma < 0) ? "" : text.Substring( comma + 1 );

			available = m_resFile.IsExistsEntry( section, key );
			return GetRawSection( section, key, defValue, unescape );
		}

		public static string GetRawSection( string section, string key, string defValue, bool unescape = true )
		{
			if( !m_resFile.IsExistsEntry(section, key) )
			{
				return defValue;
			}
			var value = m_resFile.GetString( section, key );
			return unescape ? BxResFile.UnescapeString( value ) : value;
		}

		/// <summary>
		/// "#RRGGBB", a color name such as "AliceBlue", or "_Name" for SystemColors.Name.
		/// </summary>
		public static Color GetColor( string key, string defValue )
		{
			var value = GetRawSection( "", key, defValue ).Trim();
			if( value.StartsWith("_") )
			{
				var prop = typeof(SystemColors).GetProperty( value.Substring(1) );
				if( prop != null )
				{
					return (Color)prop.GetValue( null );
				}
			}
			return ColorTranslator.FromHtml( value );
		}

		/// <summary>
		/// "Family,size[,bold|italic|underline...]"
		/// </summary>
		public static Font GetFont( string key, string defValue )
		{
			var tokens = GetRawSection( "", key, defValue ).Split( ',' );
			var style = FontStyle.Regular;
			foreach( var token in tokens.Skip(2) )
			{
				FontStyle addStyle;
				if( Enum.TryParse(token.Trim(), true, out addStyle) )
				{
					style |= addStyle;
				}
			}
			var size = (tokens.Length > 1) ? float.Parse( tokens[1].Trim(), System.Globalization.CultureInfo.InvariantCulture ) : 8f;
			return new Font( tokens[0].Trim(), size, style );
		}
	}
}
