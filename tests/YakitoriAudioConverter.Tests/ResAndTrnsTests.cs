/*
 * Checks the INI-like reader BxResFile and the translation lookup Trns. BxResFile is fed text
 * through a MemoryStream. Trns reads a language file that the TrnsTests constructor writes into
 * the data folder and loads with Initialize. Dispose deletes that file and switches back to
 * English, so each test starts from that file and leaves the default language behind.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using AlbeTix.AudioConv;
using AlbeTix.Misc;
using Xunit;

namespace YakitoriAudioConverter.Tests
{
    public class BxResFileTests
    {
        static BxResFile Parse(string text)
        {
            var res = new BxResFile();
            // Text is encoded as UTF-8 before Load.
            res.Load(new MemoryStream(Encoding.UTF8.GetBytes(text)));
            return res;
        }

        [Fact]
        public void SectionsEntriesAndComments()
        {
            // Entries before any section go under the empty section name; a line starting with ;
            // is a comment.
            var res = Parse("top=1\n; comment\n[Main]\n  a = b=c\t; trailing\nnovalue\n[main]\nx=y\n");
            Assert.Equal("1", res.GetString("", "top"));
            // The key is trimmed, and the value starts after the first =, keeping its leading
            // space but losing the trailing comment and the whitespace before it.
            Assert.Equal(" b=c", res.GetString("Main", "a"));
            // A line without = still counts as an entry.
            Assert.True(res.IsExistsEntry("Main", "novalue"));
            // Section names match regardless of case, so x from [main] is found under MAIN.
            Assert.Equal("y", res.GetString("MAIN", "x"));
            Assert.Equal("def", res.GetString("Main", "missing", "def"));
            Assert.Equal(2, res.GetSections().Count);
        }

        [Fact]
        public void RawDataSectionAndOwnSeparator()
        {
            // Options after the header set an end mark and a separator; lines up to END are
            // neither trimmed nor stripped of comments.
            var res = Parse("[Raw] RawDataEndMark=END Separator=:\n  k:  v ; x\nEND\n[Next]\nk=v\n");
            // The key keeps its leading spaces, and the value is everything after the colon,
            // including the ; part.
            Assert.Equal("  v ; x", res.GetString("Raw", "  k"));
            // After END, normal parsing with = resumes.
            Assert.Equal("v", res.GetString("Next", "k"));
        }

        [Fact]
        public void EscapesRoundTripAndLists()
        {
            var text = "a\\b\tc\r\n\x01";
            // Backslash, tab, CR and LF get their backslash forms, and control character 0x01
            // becomes a \x escape.
            Assert.Equal("a\\\\b\\tc\\r\\n\\x01", BxResFile.EscapeString(text));
            Assert.Equal(text, BxResFile.UnescapeString(BxResFile.EscapeString(text)));
            // An unknown escape sequence is left as it is.
            Assert.Equal("\\q", BxResFile.UnescapeString("\\q"));
            // Items are split at commas and trimmed unless quoted; quotes keep commas and spaces
            // inside an item.
            Assert.Equal(new List<string> { "a", "b,c", " d " }, BxResFile.UnescapeStringList("a , \"b,c\", \" d \""));
            var res = new BxResFile();
            // Quotes inside an item survive writing the list and reading it back.
            res.WriteStringList("S", "list", new List<string> { "say \"hi\"", "x" });
            Assert.Equal(new List<string> { "say \"hi\"", "x" }, res.GetStringList("S", "list", null));
        }

        [Fact]
        public void TypedValuesFallBackOnBadText()
        {
            var res = Parse("[S]\ni=12\nbad=x\nb=true\n");
            Assert.Equal(12, res.GetInt("S", "i"));
            // Text that is not a number gives the default, here 7.
            Assert.Equal(7, res.GetInt("S", "bad", 7));
            Assert.True(res.GetBool("S", "b"));
        }
    }

    public class TrnsTests : IDisposable
    {
        readonly string m_file;

        public TrnsTests()
        {
            // The file name is Trns_ plus the language name that Initialize is given below.
            m_file = AlbeTixDataFile.GetDataFilePath("Trns_UnitTest.txt", Trns.FileFolder);
            // Entries outside any section are what Get sees; the [AudConvConfig] section holds
            // those the conversion config looks up.
            File.WriteAllText(m_file,
                "$Test.Hello=Hello\\tthere\n$Test.Format=n={0}\n" +
                "$Color.Hex=#102030\n$Color.Name=AliceBlue\n$Color.Sys=_Window\n" +
                "$Font.Styled=Arial,10,bold,underline\n" +
                "[AudConvConfig]\nPlain name=Translated name\n$param.q=Quality!\n$Mode.Label=Label!\n");
            Trns.Initialize("UnitTest");
        }

        public void Dispose()
        {
            File.Delete(m_file);
            Trns.Initialize("English");
        }

        [Fact]
        public void GetLooksUpTheKeyElseTheDefault()
        {
            // $key,default looks up the key and unescapes \t unless the second argument is false;
            // a missing key gives everything after the first comma, commas included, and text
            // without $ comes back unchanged.
            Assert.Equal("Hello\tthere", Trns.Get("$Test.Hello,Default"));
            Assert.Equal("Hello\\tthere", Trns.Get("$Test.Hello,Default", false));
            Assert.Equal("Default, with comma", Trns.Get("$Test.Missing,Default, with comma"));
            Assert.Equal("plain text", Trns.Get("plain text"));
            // The translated format n={0} is used instead of the default x{0}.
            Assert.Equal("n=3", Trns.GetFormat("$Test.Format,x{0}", 3));
            Assert.Contains("UnitTest", Trns.GetLanguageList());
        }

        [Fact]
        public void SectionLookupsForTheConversionConfig()
        {
            bool available;
            // available tells whether the key was found in the section or the default was used.
            Assert.Equal("Label!", Trns.EvaluateSection(AudConvConfig.TrnsSection, "$Mode.Label,Mode", out available));
            Assert.True(available);
            Assert.Equal("Mode", Trns.EvaluateSection(AudConvConfig.TrnsSection, "$Mode.Missing,Mode", out available));
            Assert.False(available);
            // TrnsEval looks plain names up in the section and returns unknown names unchanged;
            // TrnsParam looks up $param. plus the name.
            Assert.Equal("Translated name", AudConvConfig.TrnsEval("Plain name"));
            Assert.Equal("Other name", AudConvConfig.TrnsEval("Other name"));
            Assert.Equal("Quality!", AudConvConfig.TrnsParam("q"));
            Assert.Equal("z", AudConvConfig.TrnsParam("z"));
            // Get reads the entries outside any section only.
            Assert.Equal("d", Trns.Get("$param.q,d"));
        }

        [Fact]
        public void ColorsAndFonts()
        {
            // A color can be #RRGGBB hex, a known color name, or _ followed by a system color
            // name; a missing key parses the default.
            Assert.Equal(Color.FromArgb(0x10, 0x20, 0x30).ToArgb(), Trns.GetColor("$Color.Hex", "Red").ToArgb());
            Assert.Equal(Color.AliceBlue.ToArgb(), Trns.GetColor("$Color.Name", "Red").ToArgb());
            // Compared as a Color, not as ARGB, so the result must be the system color itself.
            Assert.Equal(SystemColors.Window, Trns.GetColor("$Color.Sys", "Red"));
            Assert.Equal(Color.Red.ToArgb(), Trns.GetColor("$Color.Missing", "Red").ToArgb());

            // Font text is name, size, then style words combined into one FontStyle.
            var font = Trns.GetFont("$Font.Styled", "Arial,8");
            Assert.Equal(10f, font.Size);
            Assert.Equal(FontStyle.Bold | FontStyle.Underline, font.Style);
            Assert.Equal(FontStyle.Italic, Trns.GetFont("$Font.Missing", "Arial,7,italic").Style);
        }

        [Fact]
        public void UnknownLanguageLeavesTheDefaults()
        {
            // With no file for the language, lookups fall back to their defaults.
            Trns.Initialize("NoSuchLanguage");
            Assert.Equal("Default", Trns.Get("$Test.Hello,Default"));
        }
    }
}
