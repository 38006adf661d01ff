/*
 * Tests the audio conversion pipeline end to end. Each test loads the shipped route config from
 * the app folder and builds an AudRouteConverter for a from/to extension pair, with the test's
 * TestFolder as its temporary folder. It then checks the files written, the files reported as
 * created, and the exceptions thrown for existing outputs, missing lips and failing tools. MakeWav
 * supplies real PCM input, and Magic checks outputs by their first four bytes. A second class
 * writes small config texts to the Res data folder, checks which ones LoadConfig rejects, and
 * checks how a conditional command-line argument expands.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using AlbeTix.AudioConv;
using AlbeTix.Misc;
using AlbeTix.Tes;
using Xunit;

namespace YakitoriAudioConverter.Tests
{
    /// <summary>
    /// The shipped config and the route converter as MainForm.ConvertFileTask joins them, with
    /// the stand-ins of stubs/ in the test's app folder.
    /// </summary>
    public class ConversionTests : IDisposable
    {
        /// <summary>
        /// Routes returned by Route are this config's own objects, so SetMode changes this config;
        /// Dispose calls ResetSettings on it before the folder is removed.
        /// </summary>
        readonly AudConvConfig m_config;
        /// <summary>
        /// Inputs and outputs are written under this folder, and every converter gets its path as
        /// the temporary folder through Initialize.
        /// </summary>
        readonly TestFolder m_dir = new TestFolder();

        public ConversionTests()
        {
            // Tools are started by name from the app folder, the program's current folder.
            Directory.SetCurrentDirectory(Path.GetDirectoryName(typeof(AudConvConfig).Assembly.Location));
            // As AppOptions.LoadAudioConfig finds the config files.
            m_config = new AudConvConfig();
            // The pattern is a regular expression over data file names in Res, so all matching
            // config files are loaded into this one config.
            m_config.LoadConfig(AlbeTixDataFile.GetDataFileList(@"YakitoriAudioConverter_AudioConv_.+_Config\.txt", "Res"));
        }

        public void Dispose()
        {
            m_config.ResetSettings();
            m_dir.Dispose();
        }

        /// <summary>A second of 16-bit mono PCM.</summary>
        public static byte[] MakeWav()
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            // A canonical 44-byte RIFF header followed by the samples: 22050 samples of 2 bytes
            // give 44100 data bytes, the RIFF size is 36 + 44100 = 44136, and the array is 44144
            // bytes.
            const int rate = 22050, count = 22050;
            w.Write(Encoding.ASCII.GetBytes("RIFF"));
            w.Write(36 + count * 2);
            w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            // A 16-byte fmt chunk: PCM format 1, one channel, 22050 Hz, byte rate 22050 * 2 =
            // 44100, block align 2, 16 bits per sample.
            w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(rate); w.Write(rate * 2); w.Write((short)2); w.Write((short)16);
            w.Write(Encoding.ASCII.GetBytes("data"));
            w.Write(count * 2);
            for (var i = 0; i < count; ++i)
            {
                // A 440 Hz sine at amplitude 8000, well inside the 16-bit range, so the cast never
                // wraps.
                w.Write((short)(Math.Sin(i * 2 * Math.PI * 440 / rate) * 8000));
            }
            return ms.ToArray();
        }

        AudConvRouteConfig Route(string from, string to)
        {
            var route = m_config.GetRouteByTypes(new AudConvFileType(from), new AudConvFileType(to));
            // Fails the test at once when the config has no route for the pair, instead of passing
            // null to the converter.
            Assert.NotNull(route);
            return route;
        }

        AudRouteConverter Converter(string from, string to)
        {
            var converter = new AudRouteConverter(Route(from, to), null);
            converter.Initialize(m_dir.Path);
            return converter;
        }

        static void SetMode(AudConvRouteConfig route, string settingName, string mode)
        {
            // Single throws when the setting name or mode value matches no entry or more than one,
            // so a renamed setting fails the test.
            var mode_ = route.SettingConfigs.Single(s => s.ConfigName == settingName).Mode;
            mode_.SelectedItem = mode_.Items.Single(i => i.Value == mode);
        }

        static string Magic(string path)
        {
            // Decodes bytes 0 to 3; a file shorter than four bytes throws instead of returning a
            // short magic.
            return Encoding.ASCII.GetString(File.ReadAllBytes(path), 0, 4);
        }

        [Fact]
        public void ShippedConfigHasEveryFormatAndTool()
        {
            var types = m_config.GetFromTypes().Select(t => t.ToString()).ToList();
            foreach (var ext in new[] { ".fuz", ".xwm", ".wav", ".mp3", ".ogg", ".flac" })
            {
                Assert.Contains(ext, types);
                // Each of the six input extensions must offer five output types, and a route to
                // its own type must be absent, as checked for .wav.
                Assert.Equal(5, m_config.GetToTypes(new AudConvFileType(ext)).Length);
            }
            Assert.Equal(3, Route(".fuz", ".mp3").CoderChain.Count);
            Assert.Null(m_config.GetRouteByTypes(new AudConvFileType(".wav"), new AudConvFileType(".wav")));
            foreach (var tool in new[] { "XWMAEncode", "Lame", "FFmpeg" })
            {
                Assert.NotEqual("", m_config.ModuleConfigs[tool].VersionText);
            }
            // The short command line for .wav to .xwm must carry the 48000 argument followed by
            // the quoted input and output paths.
            Assert.Contains("-b 48000 \"in.wav\" \"out.xwm\"", Route(".wav", ".xwm").CoderChain[0].SettingConfig.GetShortCommandLine("in.wav", "out.xwm"));
        }

        [Fact]
        public void WavToFuzAndBackThroughXwm()
        {
            var wav = m_dir.File(@"in/voice.wav", MakeWav());
            using (var toFuz = Converter(".wav", ".fuz"))
            {
                // An output folder is given, so voice.fuz lands in out/ and is the only file
                // CreatedFiles lists.
                toFuz.ConvertFromFile(wav, m_dir.File("out"), false);
                var fuz = m_dir.File(@"out/voice.fuz");
                Assert.Equal(new[] { fuz }, toFuz.CreatedFiles);
                Assert.Equal("FUZE", Magic(fuz));
                Assert.False(TesFuzUtil.HasLip(fuz));
            }
            using (var toWav = Converter(".fuz", ".wav"))
            {
                // An empty output folder writes the result beside its input, here out/voice.wav.
                toWav.ConvertFromFile(m_dir.File(@"out/voice.fuz"), "", false);
                Assert.Equal("RIFF", Magic(m_dir.File(@"out/voice.wav")));
                // More than 40000 bytes: the second of audio, written by MakeWav as 44144 bytes,
                // must come back near its full length, not as a bare header.
                Assert.True(new FileInfo(m_dir.File(@"out/voice.wav")).Length > 40000);
            }
            // Nothing is left in the temp folder.
            Assert.Empty(Directory.GetFiles(m_dir.Path));
        }

        [Fact]
        public void FuzWithLipToXwmAlsoWritesTheLip()
        {
            // The xwm payload is three arbitrary bytes and the lip is bytes 0 to 63, so the
            // comparisons show the .fuz is split byte for byte.
            var lip = Enumerable.Range(0, 64).Select(i => (byte)i).ToArray();
            var fuz = m_dir.File("line.fuz");
            TesFuzUtil.CreateFuz(fuz, m_dir.File("src.xwm", new byte[] { 1, 2, 3 }), m_dir.File("src.lip", lip));
            using (var converter = Converter(".fuz", ".xwm"))
            {
                converter.ConvertFromFile(fuz, m_dir.File("out"), false);
                Assert.Equal(new[] { 1, 2, 3 }, File.ReadAllBytes(m_dir.File(@"out/line.xwm")).Select(b => (int)b));
                Assert.Equal(lip, File.ReadAllBytes(m_dir.File(@"out/line.lip")));
                // Both the .xwm and the .lip count as created files.
                Assert.Equal(2, converter.CreatedFiles.Count);
            }
        }

        [Fact]
        public void WavToMp3ThenOggChainToFuz()
        {
            var wav = m_dir.File("song.wav", MakeWav());
            using (var converter = Converter(".wav", ".mp3"))
            {
                converter.ConvertFromFile(wav, "", false);
            }
            Assert.True(new FileInfo(m_dir.File("song.mp3")).Length > 1000);
            using (var converter = Converter(".wav", ".ogg"))
            {
                converter.ConvertFromFile(wav, "", false);
            }
            Assert.Equal("OggS", Magic(m_dir.File("song.ogg")));
            // The .ogg written by the previous step is the input here, so the three conversions
            // must run in this order.
            using (var converter = Converter(".ogg", ".fuz"))
            {
                converter.ConvertFromFile(m_dir.File("song.ogg"), m_dir.File("fuz"), false);
            }
            Assert.Equal("FUZE", Magic(m_dir.File(@"fuz/song.fuz")));
        }

        [Fact]
        public void ExistingOutputIsSkippedUnlessOverwrite()
        {
            var wav = m_dir.File("a.wav", MakeWav());
            File.WriteAllText(m_dir.File("a.xwm"), "old");
            using (var converter = Converter(".wav", ".xwm"))
            {
                // With overwrite off and a.xwm present, the converter throws the skip exception
                // and the old text stays.
                Assert.Throws<AudConvSkippedAlreadyExistException>(() => converter.ConvertFromFile(wav, "", false));
                Assert.Equal("old", File.ReadAllText(m_dir.File("a.xwm")));
                // With overwrite on, the same call replaces the file with xwm data, which starts
                // with RIFF.
                converter.ConvertFromFile(wav, "", true);
                Assert.Equal("RIFF", Magic(m_dir.File("a.xwm")));
            }
        }

        [Fact]
        public void NecessaryLipMissingAndToolFailureAreErrors()
        {
            var route = Route(".xwm", ".fuz");
            // Switches this config's XwmToFuz setting to the mode that requires a lip; x.xwm has
            // no x.lip beside it, so conversion must fail.
            SetMode(route, "XwmToFuz", "necessaryLip");
            using (var converter = new AudRouteConverter(route, null))
            {
                converter.Initialize(m_dir.Path);
                Assert.Throws<AudConvNecessaryFileMissingException>(() => converter.ConvertFromFile(m_dir.File("x.xwm", new byte[10]), "", false));
            }
            using (var converter = Converter(".wav", ".xwm"))
            {
                // 100 zero bytes are no valid wav, so the encoder exits with a nonzero code, and
                // the exception carries the tool's name and that code.
                var e = Assert.Throws<AudConvCommandErrorException>(() => converter.ConvertFromFile(m_dir.File("bad.wav", new byte[100]), "", false));
                Assert.Equal("xWMAEncode.exe", e.CmdName);
                Assert.NotEqual(0, e.ExitCode);
            }
            // A failed conversion leaves no partial output behind.
            Assert.False(File.Exists(m_dir.File("bad.xwm")));
        }

        [Fact]
        public void ArchivedSoundConvertsWithItsLipIntoSubfolders()
        {
            var xwm = m_dir.File("src.xwm");
            using (var converter = Converter(".wav", ".xwm"))
            {
                // A real .xwm is made first, so the archive holds audio that the next route can
                // pack.
                converter.ConvertFromFile(m_dir.File("src.wav", MakeWav()), "", false);
            }
            // Both entries share the folder sound\voice, so hi.lip sits beside hi.xwm in the
            // archive, where the .fuz conversion picks it up.
            var bsa = m_dir.File("voices.bsa", ArchiveWriter.Bsa(104, 0x3,
                ArchiveWriter.E(@"sound\voice", "hi.xwm", File.ReadAllBytes(xwm)),
                ArchiveWriter.E(@"sound\voice", "hi.lip", new byte[] { 9, 9, 9 })));
            // The asset is named with the platform separator, while the archive entries use
            // backslashes.
            var asset = Path.Combine("sound", "voice", "hi.xwm");
            using (var converter = Converter(".xwm", ".fuz"))
            {
                // The asset's folders inside the archive are recreated under out/.
                converter.ConvertFromBsa(bsa, asset, m_dir.File("out"), false, true);
                var fuz = m_dir.File(Path.Combine("out", "sound", "voice", "hi.fuz"));
                Assert.True(TesFuzUtil.HasLip(fuz));
                // The same call again finds out/sound/voice/hi.fuz and throws the skip exception.
                Assert.Throws<AudConvSkippedAlreadyExistException>(() => converter.ConvertFromBsa(bsa, asset, m_dir.File("out"), false, true));
            }
        }
    }

    public class ConversionConfigErrorTests
    {
        /// <summary>
        /// A minimal config with one built-in module X, whose encoder entry maps .xwm to .fuz
        /// through the setting section Enc.
        /// </summary>
        const string Module = "[T.Modules]\nX=1\n[T.Module.X]\nbuiltIn=true\ncmdName=builtInFuze\n[T.Encoders.X]\n.xwm|.fuz=Enc\n";
        const string Setting = "[Enc]\nmode.list=a\ncmdline.a=withLip\n";

        /// <summary>
        /// Returns the exception LoadConfig throws for the text, or null when it loads; a passed
        /// config can be inspected afterwards.
        /// </summary>
        static Exception Load(string text, AudConvConfig config = null)
        {
            var name = "YacTest_Config.txt";
            var path = AlbeTixDataFile.GetDataFilePath(name, "Res");
            // The file is written where GetDataFilePath places it in Res, while LoadConfig
            // receives only the bare name.
            File.WriteAllText(path, text);
            try
            {
                return Record.Exception(() => (config ?? new AudConvConfig()).LoadConfig(new List<string> { name }));
            }
            finally
            {
                // Deleted even when LoadConfig throws, so one case's file never reaches the next.
                File.Delete(path);
            }
        }

        [Fact]
        public void BadConfigsStopTheLoad()
        {
            // Module, setting and a route naming Enc form the valid config; each case below drops
            // or breaks one piece of it.
            Assert.Null(Load(Module + Setting + "[ConversionRoute]\nEnc\n"));
            Assert.Contains("definition is empty", Load(Module + Setting).Message);
            Assert.Contains("dupulicate route key", Load(Module + Setting + "[ConversionRoute]\nEnc\nE*\n").Message);
            Assert.Contains("defined but unused", Load(Module + Setting + "params=q.list\nq.list=1,2\n[ConversionRoute]\nEnc\n").Message);
            Assert.Contains("invalid extension", Load(Module.Replace(".xwm|", "xwm|") + Setting + "[ConversionRoute]\nEnc\n").Message);
            Assert.Contains("empty", Load(Module + "[Enc]\nmode.list=a\n[ConversionRoute]\nEnc\n").Message);
            // A config name with no file behind it throws AudConvFileNotFoundException instead of
            // loading nothing.
            Assert.IsType<AudConvFileNotFoundException>(Record.Exception(() => new AudConvConfig().LoadConfig(new List<string> { "NoSuch_Config.txt" })));
        }

        [Fact]
        public void ConditionalArgFollowsThePathGivenLater()
        {
            var config = new AudConvConfig();
            // ${-o:$out} is a conditional argument: -o is emitted when an output path is given and
            // dropped when it is empty.
            Assert.Null(Load(Module + "[Enc]\nmode.list=a\ncmdline.a=withLip ${-o:$out}\n[ConversionRoute]\nEnc\n", config));
            var setting = config.GetRouteByTypes(new AudConvFileType(".xwm"), new AudConvFileType(".fuz")).CoderChain[0].SettingConfig;
            Assert.Equal("withLip -o", setting.GetCommandArg("a.xwm", "b.fuz"));
            // With an empty output only withLip is left, trimmed of the space before the dropped
            // part.
            Assert.Equal("withLip", setting.GetCommandArg("a.xwm", "").Trim());
        }
    }
}
