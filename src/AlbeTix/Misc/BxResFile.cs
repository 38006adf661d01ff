/*
 * Reads, holds and writes INI-style settings text: name and value lines grouped under bracketed
 * section headers, kept in memory as a map from section name to entries that ignores case. Load
 * parses a file or stream through LoadCore, which merges into what is already held. The Get
 * methods read entries back as strings, numbers or booleans and fall back to a caller default. The
 * Write, Remove and Clear methods change the map and, with AutoSave on, rewrite the whole file
 * through Save, which needs FileName set and Writable true. Static helpers escape control
 * characters and encode string lists as comma-separated, optionally quoted items.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace AlbeTix.Misc
{
    //========================
    //Resource Sections
    //========================
    class BxResSections : Dictionary<string, BxResEntries>
    {
        /// <summary>
        /// Section names are compared ordinally without case, so headers "[Main]" and "[MAIN]" load
        /// into one section and GetString("main", ...) finds it.
        /// </summary>
        public BxResSections() : base(StringComparer.OrdinalIgnoreCase) { }
    }

    //========================
    //Resource File
    //========================
    public class BxResFile
    {
        /// <summary>
        /// Full path used by Load and Save; it stays empty until FileName is set, and Save throws
        /// InvalidOperationException while it is empty.
        /// </summary>
        private string m_fileName;
        /// <summary>
        /// Maps section name to entries. The key "" holds entries read before any header or under
        /// "[]", and Save writes those first, without a header.
        /// </summary>
        private BxResSections m_sections;

        //--------------------------
        // Constructor/destructor
        //--------------------------
        public BxResFile(bool writable = false, string separator = "=", bool useException = false)
        {
            m_fileName = "";
            m_sections = new BxResSections();

            // With the default false, every Save, including the one AutoSave triggers, throws
            // InvalidOperationException before the file is opened.
            Writable = writable;
            // Save uses this for every line, and LoadCore uses it for any section whose header
            // gives no Separator= remark.
            Separator = separator;
            // When true, LoadCore cuts comments that begin with a tab followed by ';' or '//', and
            // trims tabs from lines and values outside raw-data sections.
            SuppressTab = true;
            // Governs only IOException and its subclasses: when false, Load returns false and Save
            // returns quietly; other exception types propagate either way.
            UseException = useException;
            Encoding = Encoding.GetEncoding("UTF-8");
            // When true, each Write, Remove and Clear call rewrites the whole file at once through
            // Save().
            AutoSave = false;
        }

        //--------------------------
        // プロパティ
        //--------------------------
        public string FileName
        {
            get { return m_fileName; }
            set
            {
                // Null or empty names are rejected here, so Load and Save, which both assign
                // FileName, raise ArgumentException for them.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentException("filename");
                }

                // A bare name such as "app.ini" has no directory part and is placed beside the
                // executing assembly; "conf\app.ini" keeps its directory "conf" and so stays
                // relative to the current directory.
                if (String.IsNullOrEmpty(Path.GetDirectoryName(value)))
                {
                    value = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), value);
                }

                m_fileName = value;
            }
        }
        public string Separator { get; set; }
        public bool SuppressTab { get; set; }
        public bool UseException { get; set; }
        public Encoding Encoding { get; set; }
        public bool AutoSave { get; set; }
        public bool Writable { get; set; }


        //--------------------------
        // ファイル入出力 
        //--------------------------
        //------------------------------------------
        // LoadCore:ストリームからデータを読み込む
        // \param      stream ストリームオブジェクト
        //------------------------------------------
        private void LoadCore(Stream stream)
        {
            // セクションバッファ
            string sectionbuf = "";
            // 生データフラグ
            bool rawdata = false;
            // 生データ終了子バッファ
            string rawendbuf = "";
            // 生データ先頭無視文字バッファ
            string rawcombuf = "";
            // セパレータ
            string separator = Separator;

            //===== ファイル読込
            using (StreamReader sr = new StreamReader(stream, this.Encoding))
            {
                // Each line is handled in one of two modes. Outside raw data, it is left-trimmed,
                // blank and comment lines are dropped, and '[' starts a header. Inside raw data,
                // which begins after a header carrying RawDataEndMark=, lines are kept exactly as
                // read: even blank lines and lines starting with '[' or ';' become entries until
                // the end mark. The using block disposes the reader and, with it, the stream
                // passed in.
                while (!sr.EndOfStream)
                {
                    //===== テキスト行を取得
                    string line = sr.ReadLine();

                    //===== 生データ読込中
                    if (rawdata)
                    {
                        // データ終了子かチェック
                        if (line == rawendbuf)
                        {
                            // The end-mark line must match exactly, without trimming, and is
                            // itself dropped. Leaving raw mode restores the Separator property and
                            // clears the comment prefix; the current section is kept, so later
                            // plain lines still land in it.
                            rawdata = false;
                            rawendbuf = "";
                            rawcombuf = "";
                            separator = Separator;
                            continue;
                        }

                        // 生データ先頭無視文字であれば無視する
                        if (rawcombuf.Length > 0 && line.StartsWith(rawcombuf))
                        {
                            // The Comment= prefix applies only in raw mode; outside it, only lines
                            // starting with ';' or '//' are comments.
                            continue;
                        }
                    }
                    //===== 非生データ読込中
                    else
                    {
                        // 先頭部の空白文字列を除去する。
                        line = line.TrimStart();

                        // 空行・コメント行はスルー
                        if ((line.Length == 0)
                                || line.StartsWith(";")
                                || line.StartsWith("//")) continue;

                        // セクション行の解析
                        if (line[0] == '[')
                        {
                            // Each header resets the separator first, so a Separator= remark lasts
                            // only until the next header or the raw-data end mark.
                            separator = Separator;

                            // 終端がなければ、セクション行と見なさない。
                            var endPos = line.IndexOf(']', 1);
                            // The search starts after '[', so endPos is -1 when there is no ']'
                            // and a line such as "[abc" is ignored rather than read as an entry.
                            // Otherwise the text between the brackets is trimmed: "[ Main ]" gives
                            // "Main", and "[]" gives the pre-header section "".
                            if (endPos < 1) continue;

                            // セクション行を解析する。
                            sectionbuf = line.Substring(1, endPos - 1).Trim();

                            // 備考文字列を解析する。
                            var remark = line.Substring(endPos + 1);
                            // Remarks after ']' are matched anywhere in the rest of the line,
                            // ignoring case, and each value runs to the next whitespace. For
                            // "[Data] RawDataEndMark=END Separator=\t Comment=#", the following
                            // lines are raw until one reads exactly "END", are split on a tab, and
                            // are skipped when they start with "#".
                            var mcoll = Regex.Match(remark, @"(RawDataEndMark=)(\S+)", RegexOptions.IgnoreCase);
                            if (mcoll != null && mcoll.Success)
                            {
                                // Raw mode takes effect from the line after this header.
                                rawdata = true;
                                rawendbuf = mcoll.Groups[2].Value;
                            }
                            mcoll = Regex.Match(remark, @"(Separator=)(\S+)", RegexOptions.IgnoreCase);
                            if (mcoll != null && mcoll.Success)
                            {
                                separator = mcoll.Groups[2].Value;
                                // A value cannot hold whitespace, so a tab separator is written as
                                // the two characters backslash and t and turned into a real tab
                                // here.
                                separator = separator.Replace("\\t", "\t");
                            }
                            mcoll = Regex.Match(remark, @"(Comment=)(\S+)", RegexOptions.IgnoreCase);
                            if (mcoll != null && mcoll.Success)
                            {
                                rawcombuf = mcoll.Groups[2].Value;
                                // Same backslash-t conversion for the raw comment prefix.
                                rawcombuf = rawcombuf.Replace("\\t", "\t");
                            }

                            // Header lines never produce entries, even when they carry remarks.
                            continue;
                        }
                    }

                    // コメントとタブ文字だけの行を除外する。
                    if ((rawdata == false) && (this.SuppressTab == true))
                    {
                        // Finds the earliest comment marker that starts with a tab. In "key=a;b\t;
                        // note" the cut falls at the tab, giving "key=a;b"; the ';' with no tab
                        // before it stays in the value.
                        var cpos = -1;
                        var cpos1 = line.IndexOf("\t;");
                        if (cpos1 >= 0)
                        {
                            // cpos is still -1 at this point, so this takes cpos1; the Math.Min
                            // below matters only when both markers occur.
                            cpos = cpos >= 0 ? Math.Min(cpos, cpos1) : cpos1;
                        }
                        var cpos2 = line.IndexOf("\t//");
                        if (cpos2 >= 0)
                        {
                            cpos = cpos >= 0 ? Math.Min(cpos, cpos2) : cpos2;
                        }

                        // コメント文をカットする。
                        if (cpos >= 0)
                        {
                            line = line.Substring(0, cpos);
                        }
                        // Trims only tabs at both ends; spaces survive here and in the value
                        // below.
                        line = line.Trim('\t');
                    }

                    // 先頭(index=0)がセパレータの場合は無視する
                    // ex) "==abc"
                    var sepPos = line.IndexOf(separator);
                    // A line that starts with the separator has no name and is skipped, in raw
                    // mode too.
                    if (sepPos == 0) continue;

                    string entryname = "";
                    string entryvalue = "";

                    if (sepPos > 0)
                    {
                        entryname = line.Substring(0, sepPos);
                        // Only the first separator splits the line, so "a=b=c" gives name "a" and
                        // value "b=c".
                        entryvalue = line.Substring(sepPos + separator.Length);
                    }
                    else
                    {
                        // With no separator, the whole line becomes the name and the value is
                        // empty.
                        entryname = line;
                    }

                    // 生データでない場合、エントリ名の前後の空白を除去する。
                    if (rawdata == false)
                    {
                        // Outside raw data only the name loses spaces. "key = value " loads as
                        // name "key" and value " value ". Raw entries are stored untrimmed.
                        entryname = entryname.Trim();
                        if (this.SuppressTab == true)
                        {
                            // Tabs at the ends of the line went earlier; this also removes tabs
                            // between the separator and the value, as in "key=\tvalue".
                            entryvalue = entryvalue.Trim('\t');
                        }
                    }

                    //===== 解析したエントリをコレクションオブジェクトに格納する。
                    if (!m_sections.ContainsKey(sectionbuf))
                    {
                        // セクションが無い場合はこのセクションを新規登録する。
                        m_sections.Add(sectionbuf, new BxResEntries());
                    }

                    // エントリ追加
                    m_sections[sectionbuf][entryname] = entryvalue;
                }   // while (!sr.EOF())
            }   //using (StreamReader)
        }   // LoadCore()
    
        //------------------------------------------
        // Load:ファイルを読み込む
        // filename : ファイル
        // encoding : エンコード指定
        // \(nullの場合はプロパティの値を使用)
        // return   : 成功した場合は「true」、失敗した場合は「false」
        // exception: IOException ファイル入出力エラー [useException=true時のみ送出]
        //------------------------------------------
        public bool Load(string iniFile, Encoding encoding = null)
        {
            // FileName and, when given, Encoding are set before the open, so both keep the new
            // values even if the open fails. Parsed content is merged into what is already held,
            // not swapped for it. A missing file or folder raises an IOException subclass, so it
            // returns false unless UseException is true.
            bool ret = false;

            try
            {
                //===== 事前チェック
                if (string.IsNullOrEmpty(iniFile))
                {
                    // ArgumentException is not an IOException, so it reaches the caller whatever
                    // UseException says.
                    throw new ArgumentException("filename");
                }

                //===== ファイル名を保持して事前処理を行う
                FileName = iniFile;
                if (encoding != null)
                {
                    Encoding = encoding;
                }

                //===== ファイル読込
                using (var fs = new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    // The file is opened with FileShare.ReadWrite, so it can be read while other
                    // handles have it open for reading or writing.
                    this.LoadCore(fs);
                }

                //===== 終了(成功)
                ret = true;
            }
            catch (IOException)
            {
                if (UseException == true)
                {
                    throw;
                }
                else
                {
                    // do nothing
                }
            }

            return ret;
        }

        //------------------------------------------
        // Load:ストリームからロードする
        // stream  : ストリームオブジェクト
        // encoding: エンコード指定
        //           (nullの場合はプロパティの値を使用)
        // return  : 成功した場合は「true」、失敗した場合は「false」
        // exception: IOException ファイル入出力エラー [useException=true時のみ送出]
        //------------------------------------------
        public bool Load(Stream stream, Encoding encoding = null)
        {
            // Parses any readable stream in the current Encoding, or in the one given, which is
            // also stored for later saves. FileName is left unchanged. LoadCore disposes the
            // stream when it finishes, so the caller cannot reuse it afterwards.
            bool ret = false;

            try
            {
                //===== 事前チェック
                if (stream == null)
                {
                    // A null stream raises ArgumentException, which the IOException handler below
                    // does not catch.
                    throw new ArgumentException("Stream");
                }

                //===== エンコード指定
                if (encoding != null)
                {
                    Encoding = encoding;
                }

                //===== ファイル読込
                this.LoadCore(stream);
                ret = true;
            }
            catch (IOException)
            {
                if (this.UseException == true)
                {
                    throw;
                }
                else
                {
                    // 例外を無視して、falseを返す。
                    // do nothing
                }
            }

            return (ret);
        }

        //------------------------------------------
        // Save:ファイルにデータを保存する
        // filename: ファイル名
        //           (nullの場合はプロパティの値を使用)
        // encoding: エンコード指定
        //           (nullの場合はプロパティの値を使用)
        // exception: IOException ファイル入出力エラー [useException=true時のみ送出]
        //------------------------------------------
        public void Save(string iniFile = null, Encoding encoding = null)
        {
            // Rewrites the whole file from memory. Entries of section "" come first with no
            // header, then each other section as "[name]" followed by name, Separator and value
            // lines, all with the current Separator property. Only sections and entries are
            // written; comment lines and header remarks read by LoadCore are not part of that
            // data. FileMode.Create truncates an existing file.
            try
            {
                //===== 事前チェック
                if (!string.IsNullOrEmpty(iniFile))
                {
                    // A given name replaces FileName, so later AutoSave calls write to it as well.
                    FileName = iniFile;
                }
                if (string.IsNullOrEmpty(FileName))
                {
                    // This and the Writable check below throw InvalidOperationException, which is
                    // not caught, so it propagates even when UseException is false.
                    throw new InvalidOperationException("FileName");
                }

                // 書込み禁止になっている場合は例外
                if (Writable == false)
                {
                    throw (new InvalidOperationException("Writable"));
                }

                //===== エンコード指定
                if (encoding != null)
                {
                    this.Encoding = encoding;
                }

                //===== ファイルを開く
                // 例外は送出される可能性がある。IOException
                using (var fs = new FileStream(FileName, FileMode.Create, FileAccess.Write, FileShare.Read))
                using (var sw = new StreamWriter(fs, this.Encoding))
                {
                    //===== 空コメントエントリ
                    // 空コメントエントリがあれば、そこから先に出力する。
                    if (m_sections.ContainsKey(""))
                    {
                        // Writing section "" before any header lets LoadCore read these entries
                        // back into "" on the next load.
                        foreach (string keyname in m_sections[""].Keys)
                        {
                            sw.WriteLine(string.Format("{0}{1}{2}", keyname, Separator, m_sections[""][keyname]));
                        }
                    }

                    //===== エントリ設定
                    foreach (string sectionname in m_sections.Keys)
                    {
                        // 空コメントエントリであれば、処理スキップ
                        if (sectionname == "") continue;

                        // セクション行を出力する。
                        sw.WriteLine(string.Format("[{0}]", sectionname));

                        // エントリを出力する。
                        foreach (string entryname in m_sections[sectionname].Keys)
                        {
                            // Values are written as stored. A value holding CR or LF would spread
                            // over extra lines on reload; WriteEscapedString and WriteStringList
                            // escape those characters.
                            sw.WriteLine(string.Format("{0}{1}{2}", entryname, Separator, m_sections[sectionname][entryname]));
                        }
                    }
                }
            }
            catch (IOException)
            {
                if (UseException == true)
                {
                    throw;
                }
                else
                {
                    // do nothing
                }
            }
        }

        //--------------------------
        // 取得 
        //--------------------------
        //------------------------------------------
        // GetString:文字列取得
        // section  :セクション名
        // entry    :エントリ名
        // defValue :エントリに対応した値が存在しない場合に返す値
        // return	:取得できた場合は、エントリに対応した値を文字列として返す。
        //          :それ以外はdefaultで指定した値
        //------------------------------------------
        public string GetString(string section, string entry, string defValue = "")
        {
            // Returns defValue when either the section, matched without case, or the entry is
            // missing. A present entry with an empty value returns "", not defValue.
            if (m_sections.ContainsKey(section) && m_sections[section].ContainsKey(entry))
            {
                return this.m_sections[section][entry];
            }
            else
            {
                return defValue;
            }
        }

        //------------------------------------------
        // GetDouble:倍精度浮動小数点数取得
        // section  :セクション名
        // entry    :エントリ名
        // defValue :エントリに対応した値が存在しない場合に返す値
        // return   :取得できた場合は、エントリに対応した値を倍精度浮動小数点数として返す。
        //          :それ以外はdefaultで指定した値
        //------------------------------------------
        public double GetDouble(string section, string entry, double defValue = 0.0)
        {
            double value;

            // A missing entry yields defValue.ToString(), which is parsed back, so defValue 1.5
            // returns 1.5. A present value that does not parse, such as "abc", also returns
            // defValue. Both conversions use the current culture.
            if (double.TryParse(GetString(section, entry, defValue.ToString()), out value))
            {
                return value;
            }
            else
            {
                return defValue;
            }
        }

        //------------------------------------------
        // GetFloat:単精度浮動小数点数取得
        // section  :セクション名
        // entry    :エントリ名
        // defValue :エントリに対応した値が存在しない場合に返す値
        // return   :取得できた場合は、エントリに対応した値を単精度浮動小数点数として返す。
        //          :それ以外はdefaultで指定した値
        //------------------------------------------
        public float GetFloat(string section, string entry, float defValue = 0.0f)
        {
            float value;

            // Same fallback as GetDouble, parsed as float.
            if (float.TryParse(GetString(section, entry, defValue.ToString()), out value))
            {
                return value;
            }
            else
            {
                return defValue;
            }
        }

        //------------------------------------------
        // GetLong:Long形整数取得
        // section  :セクション名
        // entry    :エントリ名
        // defValue :エントリに対応した値が存在しない場合に返す値
        // return   :取得できた場合は、エントリに対応した値をLong形整数として返す。
        //          :それ以外はdefaultで指定した値
        //------------------------------------------
        public long GetLong(string section, string entry, long defValue = 0L)
        {
            long value;

            // A value outside the long range, or one with a fraction such as "1.0", fails TryParse
            // and returns defValue.
            if (long.TryParse(GetString(section, entry, defValue.ToString()), out value))
            {
                return value;
            }
            else
            {
                return defValue;
            }
        }

        //------------------------------------------
        // GetInt:整数取得
        // section  :セクション名
        // entry    :エントリ名
        // defValue :エントリに対応した値が存在しない場合に返す値
        // return   :取得できた場合は、エントリに対応した値を整数として返す。
        //          :それ以外はdefaultで指定した値
        //------------------------------------------
        public int GetInt(string section, string entry, int defValue = 0)
        {
            int value;

            // A value outside the int range, such as "3000000000", fails to parse and returns
            // defValue rather than wrapping.
            if (int.TryParse(GetString(section, entry, defValue.ToString()), out value))
            {
                return value;
            }
            else
            {
                return defValue;
            }
        }

        //------------------------------------------
        // GetBool:ブール値取得
        // section  :セクション名
        // entry    :エントリ名
        // defValue :エントリに対応した値が存在しない場合に返す値
        // \return  :取得できた場合
        // \"0"     : false
        // \"0"以外の整数 : true
        // \"true"  : true
        // \"false" : false
        // \それ以外: defaultで指定した値
        //------------------------------------------
        public bool GetBool(string section, string entry, bool defValue = false)
        {
            // 取得
            string strValue = GetString(section, entry, defValue.ToString());

            int iValue;
            // Integers are tried first: "0" is false, and any other integer, such as "-1" or "2",
            // is true. Otherwise bool.TryParse accepts "true" or "false" in any case, and anything
            // else, such as "yes", returns defValue. A missing entry becomes "True" or "False"
            // from defValue.ToString(), which parses back to defValue.
            if (int.TryParse(strValue, out iValue))
            {
                if (iValue == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            // 整数以外であればbool.TryParse()を使用する。
            bool value;
            if (bool.TryParse(strValue, out value))
            {
                return value;
            }
            else
            {
                return defValue;
            }
        }

        //--------------------------
        // 書込み 
        //--------------------------
        //------------------------------------------
        // WriteString:文字列書込み
        // section :セクション名
        // entry   :エントリ名
        // value   :値
        //------------------------------------------
        public void WriteString(string section, string entry, string value)
        {
            // Creates the section on first use. Names match without case, so writing to "MAIN"
            // updates an existing "Main" section, which keeps its stored spelling.
            if (!m_sections.ContainsKey(section))
            {
                m_sections.Add(section, new BxResEntries());
            }

            m_sections[section][entry] = value;

            // The in-memory change is already made, so if Save throws (no FileName, Writable
            // false, or an I/O error with UseException true), the value stays changed in memory.
            if (AutoSave == true)
            {
                Save();
            }
        }

        //------------------------------------------
        // WriteDouble:倍精度浮動小数点数書込み
        // section:セクション名
        // entry  :エントリ名
        // value  :値
        //------------------------------------------
        public void WriteDouble(string section, string entry, double value)
        {
            // Formats with the current culture, matching the culture-dependent parse in GetDouble.
            WriteString(section, entry, value.ToString());
        }

        //------------------------------------------
        // WriteFloat:単精度浮動小数点数書込み
        // section :セクション名
        // entry   :エントリ名
        // value   :値
        //------------------------------------------
        public void WriteFloat(string section, string entry, float value)
        {
            WriteString(section, entry, value.ToString());
        }

        //------------------------------------------
        // WriteLong:Long形整数書込み
        // section :セクション名
        // entry   :エントリ名
        // value   :値
        //------------------------------------------
        public void WriteLong(string section, string entry, long value)
        {
            WriteString(section, entry, value.ToString());
        }

        //------------------------------------------
        // WriteInt:整数書込み
        // section :セクション名
        // entry   :エントリ名
        // value   :値
        // return  :なし
        //------------------------------------------
        public void WriteInt(string section, string entry, int value)
        {
            WriteString(section, entry, value.ToString());
        }

        //------------------------------------------
        // WriteBool:ブール値書込み
        // section
        // entry
        // value
        //------------------------------------------
        public void WriteBool(string section, string entry, bool value)
        {
            // Writes "True" or "False", which GetBool reads back through bool.TryParse.
            WriteString(section, entry, value.ToString());
        }

        //------------------------------------------
        // Write:文字列を書き込む
        // section  :セクション名
        // entry    :エントリ名
        // value	:値
        //------------------------------------------
        public void Write(string section, string entry, string value)
        {
            // The Write overloads pick the typed writer from the static type of value, and each
            // one ends in WriteString.
            WriteString(section, entry, value);
        }

        //------------------------------------------
        // Write:倍精度浮動小数点数を書き込む
        // section :セクション名
        // entry   :エントリ名
        // value   :値
        //------------------------------------------
        public void Write(string section, string entry, double value)
        {
            WriteDouble(section, entry, value);
        }

        //------------------------------------------
        // Write:単精度浮動小数点数を書き込む
        // section:セクション名
        // entry  :エントリ名
        // value  :値
        // \return    :なし
        //------------------------------------------
        public void Write(string section, string entry, float value)
        {
            WriteFloat(section, entry, value);
        }

        //------------------------------------------
        // Write:Long型整数を書き込む
        // section :セクション名
        // entry   :エントリ名
        // value   :値
        //------------------------------------------
        public void Write(string section, string entry, long value)
        {
            WriteLong(section, entry, value);
        }

        //------------------------------------------
        // Write:整数を書き込む
        // section :セクション名
        // entry   :エントリ名
        // value   :値
        //------------------------------------------
        public void Write(string section, string entry, int value)
        {
            WriteInt(section, entry, value);
        }

        //------------------------------------------
        // Write:ブール値を書き込む
        // section :セクション名
        // entry   :エントリ名
        // value   :値
        //------------------------------------------
        public void Write(string section, string entry, bool value)
        {
            WriteBool(section, entry, value);
        }

        //--------------------------
        // 削除 
        //--------------------------

        //------------------------------------------
        // Clear:全てクリアする
        // return    :なし
        //------------------------------------------
        public void Clear()
        {
            // With AutoSave on, this writes an empty file, because Save rewrites the file from
            // memory.
            m_sections.Clear();

            if (AutoSave)
            {
                Save();
            }
        }

        //------------------------------------------
        // \brief GetSections:セクション名リストを返す
        // \return    :セクション名リスト
        //------------------------------------------
        public List<string> GetSections()
        {
            // Includes "" when entries were read before any header. ToList returns a copy, so
            // callers can change the list without touching the sections.
            return m_sections.Keys.ToList();
        }

        //------------------------------------------
        // \brief GetSectionsPattern:パターン条件に一致するセクション名リストを返す
        // \param[in] regPattern:パターン文字列
        // \return    :セクション名リスト
        //------------------------------------------
        public List<string> GetSectionsPattern(string regPattern)
        {
            // IsMatch is not anchored, so "ab" matches "xaby"; use ^ and $ to match whole names.
            // Matching ignores case, and an invalid pattern throws ArgumentException from the
            // Regex constructor.
            Regex reg = new Regex(regPattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);

            return m_sections.Keys.Where((string keyname) =>
            {
                return reg.IsMatch(keyname);
            }).ToList();
        }

        //------------------------------------------
        // \brief GetEntries:指定したセクション中のエントリ名リストを返す
        // \param[in] section:セクション名
        // \return    :エントリ名リスト
        //------------------------------------------
        public List<string> GetEntries(string section)
        {
            // A missing section gives an empty list, not null.
            if (m_sections.ContainsKey(section))
            {
                return m_sections[section].Keys.ToList();
            }

            return new List<string>();
        }

        //------------------------------------------
        // GetEntriesPattern
        // section        :セクション名
        // regPattern     :パターン文字列
        // return         :エントリ名リスト
        //------------------------------------------
        public List<string> GetEntriesPattern(string section, string regPattern)
        {
            if (m_sections.ContainsKey(section))
            {
                // The pattern is compiled only when the section exists; for a missing section an
                // empty list is returned without parsing the pattern.
                Regex reg = new Regex(regPattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);

                return m_sections[section].Keys.Where((string entryname) =>
                {
                    return reg.IsMatch(entryname);
                }).ToList();
            }

            return new List<string>();
        }

        //------------------------------------------
        // RemoveSection:セクションを削除する
        // section        :セクション名
        //------------------------------------------
        public void RemoveSection(string section)
        {
            // セクション削除
            if (m_sections.ContainsKey(section))
            {
                m_sections.Remove(section);
            }

            //save
            if (AutoSave)
            {
                // AutoSave rewrites the file even when nothing was removed.
                Save();
            }
        }

        //------------------------------------------
        // RemoveSectionsPattern
        // regPattern     :パターン文字列
        //------------------------------------------
        public void RemoveSectionsPattern(string regPattern)
        {
            Regex reg = new Regex(regPattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);

            // Matching names are copied into a new list first, because removing from a Dictionary
            // while enumerating its keys throws InvalidOperationException.
            foreach (string sectionname in new List<string>(m_sections.Keys.Where((string sectionname) =>
            {
                return reg.IsMatch(sectionname);
            })))
            {
                m_sections.Remove(sectionname);
            }

            //save
            if (AutoSave)
            {
                Save();
            }
        }

        //------------------------------------------
        // RemoveEntry:指定したエントリを削除する
        // section        :セクション名
        // entry          :エントリ名
        //------------------------------------------
        public void RemoveEntry(string section, string entry)
        {
            if (m_sections.ContainsKey(section))
            {
                if (m_sections[section].ContainsKey(entry))
                {
                    // A missing section or entry is ignored without error.
                    m_sections[section].Remove(entry);
                }
            }

            //save
            if (AutoSave)
            {
                Save();
            }
        }

        //------------------------------------------
        // RemoveEntriesPattern
        // section        :セクション名
        // regPattern     :パターン文字列
        //------------------------------------------
        public void RemoveEntriesPattern(string section, string regPattern)
        {
            if (m_sections.ContainsKey(section))
            {
                Regex reg = new Regex(regPattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);

                // Copies the names before removing, for the same reason as in
                // RemoveSectionsPattern.
                foreach (string entryname in new List<string>(m_sections[section].Keys.Where((string entryname) =>
                {
                    return reg.IsMatch(entryname);
                })))
                {
                    m_sections[section].Remove(entryname);
                }
            }

            //save
            if (AutoSave)
            {
                Save();
            }
        }

        //--------------------------
        // 確認 
        //--------------------------

        //------------------------------------------
        // \brief 指定したセクションが存在するか
        // \param[in] section  セクション名
        // \return  存在(true)
        //------------------------------------------
        public bool IsExistsSection(string section)
        {
            return m_sections.ContainsKey(section);
        }

        //
        // \brief 指定したセクション/エントリが存在するか
        // \param[in] section  セクション名
        // \param[in] entry    エントリ名
        // \return  存在(true)
        //------------------------------------------
        public bool IsExistsEntry(string section, string entry)
        {
            // The section is matched without case; an entry present with an empty value still
            // counts as existing.
            return m_sections.ContainsKey(section) && m_sections[section].ContainsKey(entry);
        }

        //--------------------------
        // その他 
        //--------------------------
        //------------------------------------------
        // \brief WriteStringList:文字列リストをコンマ区切りで書き込む
        // \param[in] section:セクション名
        // \param[in] entry  | エントリ名
        // \param[in] values | 値
        //------------------------------------------
        public void WriteStringList(string section, string entry, List<string> values)
        {
            // Each item is escaped, quoted where needed and joined with ", ". For the items a, b,c
            // and an empty string, the stored value is a, "b,c", "" and the empty item is quoted
            // so that UnescapeStringList still counts it. An empty list stores "", which reads
            // back as an empty list.
            if (values != null)
            {
                var escapedvalues = values.Select((string val) => {
                    return EscapeStringWithQuote(val);
                }).ToList();

                this.WriteString(section, entry, string.Join(", ", escapedvalues));
            }
            else
            {
                // A null list removes the entry instead, and AutoSave still applies through
                // RemoveEntry.
                this.RemoveEntry(section, entry);
            }
        }

        //------------------------------------------
        // \brief GetStringList:文字列リストを取得する
        // \param[in] section:セクション名
        // \param[in] entry  | エントリ名
        // \param[in] defValues:値リスト
        // \return    :指定したセクション/エントリの値をコンマ区切りリストと解釈して返す。
        //------------------------------------------
        public List<string> GetStringList(string section, string entry, List<string> defValues)
        {
            if (this.IsExistsEntry(section, entry) == false)
            {
                // defValues is returned as given, possibly null; a present but empty entry gives
                // an empty list instead.
                return defValues;
            }

            return UnescapeStringList(this.GetString(section, entry, ""));
        }

        //------------------------------------------
        // \brief 指定したセクション/エントリの文字列を取得し、エスケープ文字列をデコードする
        // \param[in] section:セクション名
        // \param[in] entry  | エントリ名
        // \param[in] defValue:値
        // \return    :指定したセクション/エントリの値をデコードした文字列を返す。
        //------------------------------------------
        public string GetEscapedString(string section, string entry, string defValue = "")
        {
            // Decodes the stored value or, when the entry is missing, defValue, so backslash
            // sequences in a default are decoded too.
            return UnescapeString(this.GetString(section, entry, defValue));
        }

        //------------------------------------------
        // \brief 指定したセクション/エントリに文字列を書き込む前に、特殊文字をエスケープする
        // \param[in] section:セクション名
        // \param[in] entry  | エントリ名
        // \param[in] value  | 値
        //------------------------------------------
        public void WriteEscapedString(string section, string entry, string value)
        {
            // Escaping keeps CR, LF and other control characters out of the saved line; read the
            // value back with GetEscapedString.
            string escapedvalue = EscapeString(value);
            this.WriteString(section, entry, escapedvalue);
        }

        //------------------------------------------
        // エスケープ処理
        // "\" → "\\"、タブ → "\t"、CR → "\r"、LF → "\n"
        // その他の制御文字 → "\xNN"
        //------------------------------------------
        public static string EscapeString(string value)
        {
            var sb = new StringBuilder();
            // Backslashes are doubled, so a backslash followed by n in the input decodes back to
            // those two characters, not to a newline. Tab, CR and LF get letter escapes. Other
            // characters below space and DEL become backslash, x and two lowercase hex digits, so
            // char 1 gives \x01. Everything else, including quotes and non-ASCII text, passes
            // through unchanged.
            foreach (char ch in value)
            {
                if (ch == '\\')
                {
                    sb.Append(@"\\");
                }
                else if (ch == '\t')
                {
                    sb.Append(@"\t");
                }
                else if (ch == '\r')
                {
                    sb.Append(@"\r");
                }
                else if (ch == '\n')
                {
                    sb.Append(@"\n");
                }
                else if ((ch < ' ') || (ch == 0x7F))
                {
                    // その他の制御文字
                    sb.AppendFormat(@"\x{0:x02}", (int)ch);
                }
                else
                {
                    sb.Append(ch);
                }
            }

            return sb.ToString();
        }

        //------------------------------------------
        // \brief エスケープ文字列をクォートし、引用符の全てをエスケープする。
        // \param value 文字列
        // \param alwaysQuote 引用符の有無にかかわらず常にクォートする場合にtrueとする。
        // \return エスケープ(&quot;はエスケープ確定のためエスケープ前提とする)したクォート文字列
        //------------------------------------------
        public static string EscapeStringWithQuote(string value, bool alwaysQuote = false)
        {
            value = EscapeString(value);
            // Quotes the item wherever UnescapeStringList would otherwise lose data: empty items,
            // leading or trailing spaces it would strip, commas it would split on, and quotes.
            // Tabs and other control characters were already escaped, so only the plain space
            // needs checking.
            if (alwaysQuote || (value.Length == 0)
                    || value.StartsWith(" ") || value.EndsWith(" ")
                    || (value.IndexOfAny(new char[] { ',', '"' }) >= 0))
            {
                // Backslashes are already doubled, so escaping only the quotes keeps the text
                // unambiguous: a"b becomes "a\"b".
                value = '"' + value.Replace("\"", "\\\"") + '"';
            }
            return value;
        }

        //------------------------------------------
        // エスケープ記号を含む文字列をデコードする。
        // \param text: 元の文字列
        // \return: デコード済みの文字列
        //------------------------------------------
        public static string UnescapeString(string text)
        {
            // Decodes in one left-to-right pass, so in backslash, backslash, n the first pair
            // becomes one backslash and the n stays a letter. Only the escapes for backslash, t,
            // r, n, and x with exactly two hex digits are decoded. Anything else, including the
            // backslash-quote written by EscapeStringWithQuote and x with one digit, is left as
            // written.
            var regex = new Regex(@"\\([\\trn]|x[0-9A-Fa-f]{2})");

            return regex.Replace(text, (Match m) => {

                char ch = m.Groups[1].Value[0];
                if (ch == '\\')
                {
                    return "\\";
                }
                else if (ch == 't')
                {
                    return "\t";
                }
                else if (ch == 'r')
                {
                    return "\r";
                }
                else if (ch == 'n')
                {
                    return "\n";
                }
                else if (ch == 'x')
                {
                    int code = 0;
                    // The regex already guarantees two hex digits, so this parse succeeds with a
                    // code from 0 to 255.
                    if (int.TryParse(m.Groups[1].Value.Substring(1),
                            System.Globalization.NumberStyles.HexNumber,
                            System.Globalization.CultureInfo.InvariantCulture, out code))
                    {
                        return ((char)code).ToString();
                    }
                }

                return m.Value;
            });
        }

        //------------------------------------------
        // \brief コンマを含む文字列のリストをデコードする。
        // \param      strValue 値
        // \return     文字列リスト
        //------------------------------------------
        public static List<string> UnescapeStringList(string strValue)
        {
            List<string> list = new List<string>();

            // quote marks a quoted run. validElement records that the item opened a quote, so an
            // empty "" still counts as an item. validString records that content has started;
            // after that, leading whitespace is no longer skipped and a quote no longer opens a
            // run. trailingLen counts whitespace appended since the last content character, and
            // that whitespace is trimmed when the item ends.
            bool quote = false;
            bool validElement = false;
            bool validString = false;
            int trailingLen = 0;

            var builder = new StringBuilder();

            // Worked case: the input a , "b,c" , (with trailing spaces) gives a, b,c and an empty
            // item. The space after a is appended and then trimmed at the comma. The quoted comma
            // stays in the text. The trailing comma yields a final empty item.
            for (int i = 0; i < strValue.Length; ++i)
            {
                // Inside a quoted run, every character except the closing quote skips the comma,
                // whitespace and trailing-count checks below, so commas and spaces are kept as
                // content. Backslash escapes are still decoded there, so an escaped quote consumes
                // its quote and does not end the run.
                if (quote)
                {
                    // 閉じクォートは無視
                    if (strValue[i] == '"')
                    {
                        // The closing quote is dropped and reading goes on in the same item, so
                        // "ab"cd reads as abcd. Because validString is now true, a later quote is
                        // kept as a plain character.
                        quote = false;
                        continue;
                    }
                }
                else
                {
                    // 開始クォート
                    if ((validString == false) && (strValue[i] == '"'))
                    {
                        quote = true;
                        validElement = true;
                        validString = true;     // 文字列を開始。空白は取り込む
                        trailingLen = 0;        // 空白カウンタクリア
                        continue;
                    }

                    // エントリ毎の処理
                    if (strValue[i] == ',')
                    {
                        // 後ろ側の空白文字を除去する
                        if ((trailingLen > 0) && (trailingLen <= builder.Length))
                        {
                            // Drops the whitespace counted since the last content character, so "a
                            // " becomes "a". Quoted spaces reset the count and are kept.
                            builder.Length -= trailingLen;
                        }

                        // エントリ要素生成
                        list.Add(builder.ToString());
                        builder.Clear();

                        // ステートクリア
                        validElement = false;
                        validString = false;
                        quote = false;
                        trailingLen = 0;

                        continue;
                    }

                    // 先頭の空文字を除去する
                    if ((validString == false) && (strValue[i] <= ' '))
                    {
                        // Any character up to and including space, control characters among them,
                        // counts as whitespace here and below.
                        continue;
                    }

                    // 後ろ側の空白をカウントする。
                    if (strValue[i] <= ' ')
                    {
                        // Whitespace inside unquoted text is appended but counted. If content
                        // follows, the count resets and the whitespace stays, so "a b" keeps its
                        // inner space.
                        ++trailingLen;
                        builder.Append(strValue[i]);
                        continue;
                    }
                }

                // 文字列開始
                validString = true;
                trailingLen = 0;

                // 文字列変換
                if (strValue[i] == '\\')
                {
                    // remLen counts the characters after the backslash; a backslash at the very
                    // end is kept as a literal backslash.
                    int remLen = (strValue.Length - i - 1);
                    if (remLen == 0)
                    {
                        builder.Append('\\');
                    }
                    else
                    {
                        var nextChar = strValue[i + 1];
                        // i now points at the escape letter, and the loop's ++i moves past it.
                        ++i;

                        if (nextChar == '\\')
                        {
                            builder.Append('\\');
                        }
                        else if (nextChar == '"')
                        {
                            // EscapeStringWithQuote writes a quote as \".
                            builder.Append('"');
                        }
                        else if (nextChar == 't')
                        {
                            builder.Append('\t');
                        }
                        else if (nextChar == 'r')
                        {
                            builder.Append('\r');
                        }
                        else if (nextChar == 'n')
                        {
                            builder.Append('\n');
                        }
                        else if ((nextChar == 'x') && (remLen >= 3))
                        {
                            // remLen >= 3 ensures that the x and two more characters exist. i
                            // points at the x, so token is the two characters after it. When they
                            // are not hex, only backslash and x are appended, and those two
                            // characters are read again as ordinary input on the next passes.
                            string token = strValue.Substring(i + 1, 2);
                            int code = 0;
                            // The regex rejects tokens such as " 4", which NumberStyles.HexNumber
                            // alone would accept because it allows surrounding whitespace.
                            if (Regex.IsMatch(token, @"^[0-9a-f]+$", RegexOptions.IgnoreCase | RegexOptions.Singleline)
                                    && int.TryParse(token,
                                        System.Globalization.NumberStyles.HexNumber,
                                        System.Globalization.CultureInfo.InvariantCulture, out code))
                            {
                                builder.Append((char)code);
                                // Skips the two hex digits, so \x41 consumes four characters in
                                // all and appends char 0x41.
                                i += 2;
                            }
                            else
                            {
                                // 妙なコードであっても生値を文字列化する。
                                builder.Append(@"\x");
                            }
                        }
                        else
                        {
                            // 妙なコードであっても生値を文字列化する。
                            builder.Append('\\');
                            builder.Append(nextChar);
                        }
                    }
                }
                else
                {
                    validString = true;
                    builder.Append(strValue[i]);
                }
            }

            // 後ろ側の空白文字を除去する
            if ((trailingLen > 0) && (trailingLen <= builder.Length))
            {
                // Trailing whitespace of the last item is trimmed in the same way as at a comma.
                builder.Length -= trailingLen;
            }

            // 最後の項目を追加する
            if ((builder.Length > 0) || (list.Count > 0) || validElement)
            {
                // The final item is added when it has text, when an earlier item exists (so "a,"
                // gives a and an empty item), or when it was an empty quoted string. An empty or
                // all-whitespace input gives an empty list.
                list.Add(builder.ToString());
            }

            return list;
        }
    }
}
