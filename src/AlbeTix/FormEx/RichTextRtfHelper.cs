/*
 * Builds an RTF document incrementally on top of an existing RTF header. SetHeader copies the
 * source and lifts out its color table. It then inserts a merged table holding the source colors
 * followed by the caller's, and strips the closing paragraph tag so text can follow. The Append
 * methods add escaped, styled text and emit a color switch only when the color index changes, and
 * GetRtf closes the document. SetHeader has to run first for the color indexes to line up.
 */
using System;
using System.Text;
using System.Drawing;


namespace AlbeTix.FormEx
{
	/// <summary>
	/// Rich Text Formatを生成するユーティリティクラス
	/// </summary>
	public class RichTextRtfHelper
	{
		// Internal variables
		StringBuilder m_sb = new StringBuilder();
		/// <summary>
		/// -1 forces a color tag on the first append after SetHeader.
		/// </summary>
		int m_lastColorIndex = -1;
		int m_curColorIndex;
		/// <summary>
		/// Number of colors found in the source table; caller color indexes are shifted past them.
		/// </summary>
		int m_preDefColorCount = 0;
		string m_preDefColorStr = "";

		const string TagEndOfText = "\\par\r\n}\r\n";

		public bool Bold { get; set; }
		public bool Italic { get; set; }
		public bool Underline { get; set; }
		public int ColorIndex { get { return m_curColorIndex; } set { SetColor(value); } }


		/// <summary>
		/// ビューワの文字属性をクリアする
		/// </summary>
		public void ClearStyles() { Bold = Italic = Underline = false; }

		/// <summary>
		/// ビューワの文字列を設定する
		/// </summary>
		/// <param name="srcRtf">文字列が含まれるビューワのテキスト</param>
		/// <param name="colors">ビューワで使用する色の配列</param>
		public void SetHeader(string srcRtf, Color[] colors)
		{
			// Clear internal variables
			m_sb.Clear();
			m_lastColorIndex = -1;
			m_preDefColorCount = 0;
			m_preDefColorStr = "";

			m_sb.Append(srcRtf);

			// RTFのヘッダから色テーブル情報を取り出してprefix色テーブル情報に退避する
			var m = System.Text.RegularExpressions.Regex.Match(srcRtf, @"({\\colortbl ;)(([^;]+;)*?)(}(\r\n)?)");
			if (m.Success)
			{
				// Group 2 holds the entries after the leading empty one, and group 3 captures each
				// entry. For example, a table with entries for black and red gives a count of 2.
				m_preDefColorCount = m.Groups[3].Captures.Count;
				m_preDefColorStr = m.Groups[2].Value;
				// The source table is removed here and the merged one goes in before \viewkind, so
				// the document keeps one color table.
				m_sb = m_sb.Replace(m.Value, "", m.Index, m.Length);
			}

			var tagColorTable = MakeColorTable(colors);
			// prefix色テーブルを色テーブルを挿入する
			if (tagColorTable.Length > 0)
			{
				m_sb = m_sb.Replace(@"\viewkind", tagColorTable + @"\viewkind");
			}

			// remove tail tags ("\par}" paragraph end tag)
			if (m_sb.Length >= TagEndOfText.Length)
			{
				// The replace is limited to the last characters, so only a trailing
				// "\par\r\n}\r\n" is removed; GetRtf adds an equivalent ending back.
				m_sb = m_sb.Replace(TagEndOfText, "", m_sb.Length - TagEndOfText.Length, TagEndOfText.Length);
			}
		}

		/// <summary>
		/// リッチテキスト表記に使用する特殊文字をエスケープする
		/// </summary>
		/// <param name="value">エスケープ前文字列</param>
		/// <returns>エスケープ後文字列</returns>
		string Escape(string value)
		{
			// CRLF is normalized first, so both CRLF and LF become a single \par below.
			value = value.Replace("\r\n", "\n");

			// The backslash is escaped before the brace, tab and line-break escapes, so the
			// backslashes those add are not doubled.
			value = value.Replace("\\", "\\\\");
			value = value.Replace("{", "\\{");
			value = value.Replace("}", "\\}");
			value = value.Replace("\t", "\\tab ");
			value = value.Replace("\n", "\\par\r\n");

			return value;
		}

		/// <summary>
		/// テキスト属性、太字、斜体、下線を加味してテキストをリッチテキスト書式に変化し返却する
		/// </summary>
		/// <param name="value">リッチテキスト書式未設定テキスト</param>
		/// <returns>テキスト属性、太字、斜体、下線が設定されたリッチテキスト書式に変換された文字列</returns>
		string Styling(string value)
		{
			// Each flag wraps the text in an on/off control-word pair. Example: Bold and Italic
			// give "\i \b text\b0 \i0 ".
			if (Bold)
			{
				value = "\\b " + value + "\\b0 ";
			}
			if (Italic)
			{
				value = "\\i " + value + "\\i0 ";
			}
			if (Underline)
			{
				value = "\\ul " + value + "\\ul0 ";
			}
			return value;
		}
		string StylingTemporary(RichTextRtfStyles styles, string value)
		{
			if (styles.HasFlag(RichTextRtfStyles.Bold))
			{
				value = "\\b " + value + "\\b0 ";
			}
			if (styles.HasFlag(RichTextRtfStyles.Italic))
			{
				value = "\\i " + value + "\\i0 ";
			}
			if (styles.HasFlag(RichTextRtfStyles.Underline))
			{
				value = "\\ul " + value + "\\ul0 ";
			}
			return value;
		}

		/// <summary>
		/// これから出力する文字列の色を設定する
		/// </summary>
		/// <param name="colorIndex">設定する色</param>
		public void SetColor(int colorIndex)
		{
			m_curColorIndex = colorIndex;
		}


		/// <summary>
		/// 色が変わった場合、現在設定されている色をリッチテキスト書式として返却する
		/// </summary>
		/// <returns>リッチテキスト書式化された文字列</returns>
		string MakeColorTag()
		{
			if (m_lastColorIndex != m_curColorIndex)
			{
				m_lastColorIndex = m_curColorIndex;
				// RTF color 0 is the auto color, given by the table's leading empty entry, and the
				// source colors come next. Example: with 2 source colors, caller index 0 becomes
				// \cf3.
				return "\\cf" + (m_curColorIndex + 1 + m_preDefColorCount) + " ";
			}

			return "";
		}


		/// <summary>
		/// 文字列を追加する
		/// </summary>
		/// <param name="value">追加する文字列</param>
		public void Append(string value)
		{
			m_sb.Append(MakeColorTag() + Styling(Escape(value)));
		}

		/// <summary>
		/// 文字列を追加する　文字属性は事前に設定された属性になり、文字列は未変換の文字列として保持されているものとして扱う　文字列にはリッチテキスト書式を含んでも良い
		/// </summary>
		/// <param name="value">追加する文字列</param>
		public void AppendRaw(string value)
		{
			// Raw text is neither escaped nor styled, so it must already be valid RTF.
			m_sb.Append(MakeColorTag() + value);
		}

		/// <summary>
		/// 指定の文字属性、指定の文字列を追加する
		/// </summary>
		/// <param name="colorIndex">追加する文字列に設定する文字属性</param>
		/// <param name="value">追加する文字列</param>
		public void Append(int colorIndex, string value)
		{
			SetColor(colorIndex);
			Append(value);
		}

		/// <summary>
		/// 文字列を追加する 文字属性は指定の属性になり、文字列は未変換の文字列として保持されているものとして扱う 文字列にはリッチテキスト書式を含んでも良い
		/// </summary>
		/// <param name="colorIndex">追加する文字列に設定する文字属性</param>
		/// <param name="value">追加する文字列</param>
		public void AppendRaw(int colorIndex, string value)
		{
			SetColor(colorIndex);
			AppendRaw(value);
		}

		/// <summary>
		/// 指定の文字属性、指定の太字、斜体、下線を加味して文字列を追加する
		/// </summary>
		/// <param name="colorIndex">追加する文字列に設定する文字属性</param>
		/// <param name="styles">追加する文字列に設定する文字属性(太字、斜体、下線)</param>
		/// <param name="value">追加する文字列</param>
		public void Append(int colorIndex, RichTextRtfStyles styles, string value)
		{
			SetColor(colorIndex);
			// These styles apply to this text only; the Bold, Italic and Underline properties stay
			// as they are.
			m_sb.Append(MakeColorTag() + StylingTemporary(styles, Escape(value)));
		}


		/// <summary>
		/// 現在自身に保持する内容としてのリッチテキストを取得する
		/// </summary>
		/// <returns>保持内容</returns>
		public string GetRtf()
		{
			// Resets to the default color, closes the last paragraph and the document group, and
			// appends a NUL character.
			return m_sb.ToString() + "\\cf0\\par\r\n}\r\n" + '\0';
		}

		/// <summary>
		/// 現在自身に保持する内容としてのリッチテキストを取得する基本的にはGetRtf()と変わらない
		/// </summary>
		/// <returns>保持内容</returns>
		public override string ToString()
		{
			return GetRtf();
		}

		/// <summary>
		/// ファイルへ文字列を保存する
		/// </summary>
		/// <param name="fileName">パス付きファイル名</param>
		public void SaveFile(string fileName)
		{
			using (var fs = new System.IO.FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Read))
			{
				using (var sr = new System.IO.StreamWriter(fs, System.Text.Encoding.Default))
				{
					sr.Write(GetRtf());
				}
			}
		}


		/// <summary>
		/// 指定の色からリッチテキスト形式のカラーテーブルを作る
		/// </summary>
		/// <param name="colors">指定の色</param>
		/// <returns>RTFカラーテーブル内容</returns>
		string MakeColorTable(Color[] colors)
		{
			var tbl = "";
			// A table is built only when there are caller or source colors. Example: no source
			// colors and one caller color red give "{\colortbl ;\red255\green0\blue0;}" followed
			// by CRLF.
			if (colors.Length != 0 || m_preDefColorStr.Length > 0)
			{
				tbl = "{\\colortbl ;" + m_preDefColorStr;
				foreach (var c in colors)
				{
					tbl += string.Format(@"\red{0}\green{1}\blue{2};", c.R, c.G, c.B);
				}
				tbl += "}\r\n";
			}
			return tbl;
		}
	}
}
