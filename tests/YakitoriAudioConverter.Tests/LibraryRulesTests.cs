/*
 * Pins the library rules the converter relies on: path extensions with both separator forms,
 * file-type extension sets and their equality, reflowing tool output that has progress lines,
 * numeric list sorting, and the .fuz layout of header, lip and xwm data. Each test calls the
 * library directly with literal inputs and checks exact results.
 */
using System;
using System.IO;
using System.Linq;
using AlbeTix.AudioConv;
using AlbeTix.FormEx;
using AlbeTix.Misc;
using AlbeTix.Tes;
using Xunit;

namespace YakitoriAudioConverter.Tests
{
    public class BxPathTests
    {
        [Fact]
        public void ExtensionsOfBothSeparatorForms()
        {
            // The dot in folder a.b is ignored: only the part after the last separator of either
            // kind counts, and a name ending in a dot has no extension.
            Assert.Equal(".fuz", BxPath.GetExtension(@"a.b\voice/x.fuz"));
            Assert.Equal("", BxPath.GetExtension(@"a.b\voice"));
            Assert.Equal("", BxPath.GetExtension("x."));
            Assert.Equal(@"a.b\voice/x.lip", BxPath.ChangeExtension(@"a.b\voice/x.fuz", ".lip"));
            // A new extension given without its dot gets one.
            Assert.Equal(@"a.b\x.lip", BxPath.ChangeExtension(@"a.b\x", "lip"));
            // Extension comparison ignores case.
            Assert.True(BxPath.IsExtension("X.WAV", ".wav"));
        }

        [Fact]
        public void DirCharsAndValidNames()
        {
            // One trailing separator of either kind is removed.
            Assert.Equal(@"C:\out", BxPath.RemoveLastDirChar(@"C:\out\"));
            Assert.Equal("/out", BxPath.RemoveLastDirChar("/out/"));
            Assert.True(BxPath.IsValidExtension(".xwm"));
            // An extension must start with a dot; xwm and .. are both rejected.
            Assert.False(BxPath.IsValidExtension("xwm"));
            Assert.False(BxPath.IsValidExtension(".."));
            // CON is a reserved Windows device name, so it is invalid even with an extension.
            Assert.False(BxPath.IsValidFileName("CON.txt"));
        }
    }

    public class AudConvFileTypeTests
    {
        [Fact]
        public void ExtensionsAreNormalizedAndCompared()
        {
            // Extensions are trimmed and lowercased, so " .WAV" matches .wav; with two extensions
            // the type is not single-extension.
            var type = new AudConvFileType("", new[] { " .WAV", ".wave" });
            Assert.True(type.ContainsAny(".wav"));
            Assert.True(type.ContainsAll(new[] { ".wave", ".wav" }));
            Assert.False(type.ContainsAll(new[] { ".wav", ".mp3" }));
            Assert.False(type.IsSingleExt);
            // Equality ignores extension case but includes the type name: an empty name and XWM
            // differ for the same extension.
            Assert.Equal(new AudConvFileType(".xwm"), new AudConvFileType(".XWM"));
            Assert.NotEqual(new AudConvFileType(".xwm"), new AudConvFileType("XWM", ".xwm"));
            // An extension without a leading dot is rejected by the constructor.
            Assert.Throws<ArgumentException>(() => new AudConvFileType("wav"));
        }

        [Fact]
        public void ExtensionCaseOrderAndTypeDoNotChangeTheAnswer()
        {
            var type = new AudConvFileType("Wave", new[] { ".wav", ".wave" });
            // The case of queried extensions does not matter, and ContainsAll ignores their order.
            Assert.True(type.ContainsAny(new[] { ".WAV" }));
            Assert.True(type.ContainsAll(new[] { ".WAVE", ".wav" }));
            Assert.True(new AudConvFileType(type).ContainsAny(".WAV"));
            // The hash does not depend on the order the extensions were given in, matching
            // equality.
            Assert.Equal(type.GetHashCode(), new AudConvFileType("Wave", new[] { ".wave", ".wav" }).GetHashCode());
            // Comparing with a bare string is false, not an extension match.
            Assert.False(type.Equals((object)".wav"));
        }
    }

    public class BxCmdLauncherTests
    {
        [Fact]
        public void ProgressLineKeepsTheLinesAroundIt()
        {
            // A lone \r returns to the line start, so 10% and 50% are overwritten and only 100% is
            // kept; \n becomes \r\n and the final newline is dropped.
            Assert.Equal("head\r\nline\r\n100%\r\ndone",
                BxCmdLauncher.ReformOutputText("head\r\nline\n10%\r50%\r100%\ndone\n"));
        }
    }

    public class BxListViewItemComparerTests
    {
        [Fact]
        public void IntegerColumnWithEmptyCellSorts()
        {
            var comparer = new BxListViewItemComparer(0, System.Windows.Forms.SortOrder.Ascending, BxListViewItemComparer.ComparerMode.Integer);
            // An empty cell sorts before any number, and 1,234 is read with its group separator,
            // so it sorts after 99, although as text it would come first.
            Assert.True(comparer.Compare(new System.Windows.Forms.ListViewItem(""), new System.Windows.Forms.ListViewItem("1,234")) < 0);
            Assert.True(comparer.Compare(new System.Windows.Forms.ListViewItem("1,234"), new System.Windows.Forms.ListViewItem("99")) > 0);
        }
    }

    public class TesFuzUtilTests
    {
        /// <summary>
        /// The patterned payloads wrap at 256, so any offset error in the header or the split
        /// changes the compared bytes.
        /// </summary>
        static readonly byte[] Xwm = Enumerable.Range(0, 5000).Select(i => (byte)(i * 7)).ToArray();
        static readonly byte[] Lip = Enumerable.Range(0, 300).Select(i => (byte)(i * 3)).ToArray();

        [Fact]
        public void CreateThenExtractKeepsLipAndXwm()
        {
            using (var dir = new TestFolder())
            {
                var fuz = dir.File("a.fuz");
                TesFuzUtil.CreateFuz(fuz, dir.File("in.xwm", Xwm), dir.File("in.lip", Lip));
                // The .fuz is exactly the header followed by the lip and then the xwm.
                Assert.Equal(TesFuzUtil.HeaderLength + Lip.Length + Xwm.Length, new FileInfo(fuz).Length);
                Assert.True(TesFuzUtil.HasLip(fuz));

                // The result is true when lip data is present and written out along with the xwm.
                Assert.True(TesFuzUtil.ExtractFuz(fuz, dir.File("out.xwm"), dir.File("out.lip")));
                Assert.Equal(Xwm, File.ReadAllBytes(dir.File("out.xwm")));
                Assert.Equal(Lip, File.ReadAllBytes(dir.File("out.lip")));

                // Without a lip path the xwm still starts after the lip data.
                Assert.False(TesFuzUtil.ExtractFuz(fuz, dir.File("only.xwm"), null));
                Assert.Equal(Xwm, File.ReadAllBytes(dir.File("only.xwm")));
            }
        }

        [Fact]
        public void FuzWithoutLip()
        {
            using (var dir = new TestFolder())
            {
                var fuz = dir.File("b.fuz");
                TesFuzUtil.CreateFuz(fuz, dir.File("in.xwm", Xwm));
                Assert.False(TesFuzUtil.HasLip(fuz));
                // With no lip data the result is false and no .lip file is created, while the xwm
                // is still extracted whole.
                Assert.False(TesFuzUtil.ExtractFuz(fuz, dir.File("out.xwm"), dir.File("out.lip")));
                Assert.False(File.Exists(dir.File("out.lip")));
                Assert.Equal(Xwm, File.ReadAllBytes(dir.File("out.xwm")));
            }
        }

        [Fact]
        public void BadHeaderAndShortFileAreTesExceptions()
        {
            using (var dir = new TestFolder())
            {
                // A 12-byte file whose header starts with RIFF instead of FUZE.
                var bad = dir.File("bad.fuz", new byte[] { (byte)'R', (byte)'I', (byte)'F', (byte)'F', 1, 0, 0, 0, 0, 0, 0, 0 });
                var e = Assert.Throws<TesException>(() => TesFuzUtil.HasLip(bad));
                Assert.Contains("unexpected header", e.Message);
                // FUZE followed by a single byte, too short for the header.
                var shortFile = dir.File("short.fuz", new byte[] { (byte)'F', (byte)'U', (byte)'Z', (byte)'E', 1 });
                Assert.Contains("unexpected EOF", Assert.Throws<TesException>(() => TesFuzUtil.ExtractFuz(shortFile, dir.File("x.xwm"), null)).Message);
            }
        }
    }
}
