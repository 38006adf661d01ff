/*
 * Checks the archive reader end to end on archives that ArchiveWriter builds in memory and that
 * are placed through TestFolder. The tests cover bsa 104 with zlib, bsa 105 with LZ4 and embedded
 * names, and a GNRL ba2. They check listing, size resolution, lookup that ignores case and
 * separator, and whole and partial reads. A last test checks the TesException raised for bad
 * input.
 */
using System.IO;
using System.Linq;
using AlbeTix.Tes;
using Xunit;

namespace YakitoriAudioConverter.Tests
{
    public class ArchiveTests
    {
        /// <summary>
        /// Expected paths use the platform separator, since the reader joins folder and name with
        /// it.
        /// </summary>
        static readonly char Sep = Path.DirectorySeparatorChar;
        /// <summary>
        /// A repeating 4000-byte pattern, used for the packed entries.
        /// </summary>
        static readonly byte[] Voice = Enumerable.Range(0, 4000).Select(i => (byte)(i % 13)).ToArray();
        static readonly byte[] Lip = Enumerable.Range(0, 100).Select(i => (byte)i).ToArray();
        static readonly byte[] Wav = Enumerable.Range(0, 700).Select(i => (byte)(255 - i % 200)).ToArray();

        static TesBsaReader Load(TestFolder dir, string name, byte[] archive)
        {
            var reader = new TesBsaReader();
            reader.LoadHeader(dir.File(name, archive));
            return reader;
        }

        [Fact]
        public void Bsa104ListsAndReadsZlibAndStoredEntries()
        {
            using (var dir = new TestFolder())
            {
                // Compressed by default: the .fuz is zlib packed, the toggled .lip and .wav are stored.
                var reader = Load(dir, "v104.bsa", ArchiveWriter.Bsa(104, 0x7,
                    ArchiveWriter.E(@"sound\voice\test.esp", "hello.fuz", Voice),
                    ArchiveWriter.E(@"sound\voice\test.esp", "hello.lip", Lip, true),
                    ArchiveWriter.E(@"sound\fx", "beep.wav", Wav, true)));

                // The wildcard "*.*" becomes ^.*\..*$, which matches every name here.
                var infos = reader.GetFileInfoList("*.*");
                Assert.Equal(new[] { "sound" + Sep + "voice" + Sep + "test.esp" + Sep + "hello.fuz", "sound" + Sep + "voice" + Sep + "test.esp" + Sep + "hello.lip", "sound" + Sep + "fx" + Sep + "beep.wav" },
                    infos.Select(i => i.FileName));
                // The .fuz size comes from the 4-byte original size before its zlib data, not from
                // the record size.
                Assert.Equal(new long[] { Voice.Length, Lip.Length, Wav.Length }, infos.Select(i => i.FileSize));
                Assert.Single(reader.GetFileInfoList("*.wav"));

                // Lookup ignores case and accepts either slash.
                Assert.True(reader.IsFileExist(@"SOUND\Voice\test.esp\HELLO.LIP"));
                Assert.True(reader.IsFileExist("sound/voice/test.esp/hello.lip"));
                Assert.False(reader.IsFileExist(@"sound\voice\test.esp\other.lip"));

                Assert.Equal(Voice, reader.GetFileData(infos[0].FileName, 0));
                // A desiredLength of 10 inflates only the first 10 bytes.
                Assert.Equal(Voice.Take(10), reader.GetFileData(infos[0].FileName, 10));
                Assert.Equal(Lip, reader.GetFileData("sound/voice/test.esp/hello.lip", 0));
                reader.ExtractFileData(@"sound\fx\beep.wav", dir.File("beep.wav"));
                Assert.Equal(Wav, File.ReadAllBytes(dir.File("beep.wav")));
            }
        }

        [Fact]
        public void Bsa105ReadsLz4WithEmbeddedNames()
        {
            using (var dir = new TestFolder())
            {
                // Flags 0x107 add embedded names (0x100) to dir names, file names and compression;
                // version 105 packs with LZ4.
                var reader = Load(dir, "v105.bsa", ArchiveWriter.Bsa(105, 0x107,
                    ArchiveWriter.E(@"sound\voice", "a.fuz", Voice),
                    ArchiveWriter.E(@"sound\voice", "a.lip", Lip, true)));
                // The stored .lip record size includes its 18-byte name block (length byte plus
                // "sound\voice\a.lip"), which LoadHeader subtracts to get 100.
                Assert.Equal(new long[] { Voice.Length, Lip.Length }, reader.GetFileInfoList().Select(i => i.FileSize));
                Assert.Equal(Voice, reader.GetFileData(@"sound\voice\a.fuz", 0));
                Assert.Equal(Lip, reader.GetFileData(@"sound\voice\a.lip", 0));
            }
        }

        [Fact]
        public void Ba2GeneralReadsStoredAndPackedEntries()
        {
            using (var dir = new TestFolder())
            {
                // The .lip is toggled, so ArchiveWriter packs it with zlib; the .xwm is stored.
                var reader = Load(dir, "test.ba2", ArchiveWriter.Ba2(
                    ArchiveWriter.E(@"Sound\Voice", "line.xwm", Voice),
                    ArchiveWriter.E(@"Sound\Voice", "line.lip", Lip, true)));
                var infos = reader.GetFileInfoList("*.*");
                Assert.Equal(new[] { "Sound" + Sep + "Voice" + Sep + "line.xwm", "Sound" + Sep + "Voice" + Sep + "line.lip" }, infos.Select(i => i.FileName));
                Assert.Equal(new long[] { Voice.Length, Lip.Length }, infos.Select(i => i.FileSize));
                // Names keep their stored case, but the lookup still matches "LINE.XWM".
                Assert.Equal(Voice, reader.GetFileData("sound/voice/LINE.XWM", 0));
                Assert.Equal(Lip, reader.GetFileData(@"Sound\Voice\line.lip", 0));
            }
        }

        [Fact]
        public void ErrorsAreTesExceptions()
        {
            using (var dir = new TestFolder())
            {
                // Flags 0x3 give names but no compression, so every entry is stored.
                var archive = ArchiveWriter.Bsa(104, 0x3, ArchiveWriter.E("sound", "a.wav", Wav));
                var reader = Load(dir, "ok.bsa", archive);
                Assert.Contains("missing.wav", Assert.Throws<TesException>(() => reader.GetFileData(@"sound\missing.wav", 0)).Message);

                var bad = (byte[])archive.Clone();
                // Changing the first signature byte matches neither bsa nor ba2.
                bad[0] = (byte)'X';
                Assert.Contains("unexpected header", Assert.Throws<TesException>(() => Load(dir, "bad.bsa", bad)).Message);

                var noNames = (byte[])archive.Clone();
                // Byte 12 starts the flags word, after the signature, version and header size; 0x1
                // drops the file-name bit, which LoadHeader refuses.
                noNames[12] = 0x1;
                Assert.Contains("IncludeFileNames", Assert.Throws<TesException>(() => Load(dir, "nonames.bsa", noNames)).Message);

                var oldVersion = (byte[])archive.Clone();
                // Version byte 0x66 is 102, below the supported 103 to 105.
                oldVersion[4] = 0x66;
                Assert.Contains("0x66", Assert.Throws<TesException>(() => Load(dir, "old.bsa", oldVersion)).Message);

                // The first 16-byte folder record starts at 36, so 50 bytes end inside it and
                // reading runs past the end.
                Assert.Contains("EOF", Assert.Throws<TesException>(() => Load(dir, "cut.bsa", archive.Take(50).ToArray())).Message);
                Assert.True(TesBsaReader.IsBsaExtension(@"C:\x\Y.BA2"));
                Assert.False(TesBsaReader.IsBsaExtension("y.zip"));
            }
        }
    }
}
