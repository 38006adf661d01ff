/*
 * Drives the real main window. The test writes an INI into the app folder, starts MainForm and
 * pumps messages until initialization is logged. It then adds a folder and an archive, converts,
 * deletes finished rows, and repeats to see every row skipped. Private members are reached by
 * reflection through Field and Call. After the window closes, options are read back from another
 * current folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AlbeTix.Tes;
using Xunit;

namespace YakitoriAudioConverter.Tests
{
    /// <summary>
    /// The main window as Program.Main starts it, in the test's app folder.
    /// </summary>
    public class MainFormTests
    {
        static T Field<T>(object obj, string name)
        {
            // An unknown field name makes GetField return null, so GetValue throws
            // NullReferenceException.
            return (T)obj.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(obj);
        }

        static void Call(object obj, string name, params object[] args)
        {
            // Finds non-public instance methods only; exceptions from the method arrive wrapped in
            // TargetInvocationException.
            obj.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(obj, args);
        }

        static void PumpUntil(Func<bool> done)
        {
            // Processes window messages every 20 ms until the condition holds or 60 seconds pass;
            // a timeout returns quietly, and the asserts that follow fail instead.
            var watch = Stopwatch.StartNew();
            while (!done() && watch.Elapsed.TotalSeconds < 60)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        [Fact]
        public void StartsAddsFilesAndArchivesAndConverts()
        {
            using (var dir = new TestFolder())
            {
                var lip = new byte[] { 1, 2, 3, 4 };
                // a.fuz carries a four-byte lip, while sub/b.fuz reuses x.xwm without one, so the
                // list shows one of each.
                TesFuzUtil.CreateFuz(dir.File(@"in/a.fuz"), dir.File("x.xwm", new byte[] { 5, 6, 7 }), dir.File("x.lip", lip));
                TesFuzUtil.CreateFuz(dir.File(@"in/sub/b.fuz"), dir.File("x.xwm"));
                // With .fuz as the input type, the .wav in the folder must not be added.
                File.WriteAllText(dir.File(@"in/ignored.wav"), "not listed for .fuz input");
                // The archive holds a copy of a.fuz, so that row has a lip too, plus a .xwm entry
                // that must not be listed.
                var bsa = dir.File("voices.bsa", ArchiveWriter.Bsa(104, 0x3,
                    ArchiveWriter.E(@"sound\voice", "c.fuz", File.ReadAllBytes(dir.File(@"in/a.fuz"))),
                    ArchiveWriter.E(@"sound\voice", "d.xwm", new byte[] { 8 })));

                // The settings the program reads from the INI in its app folder.
                var appFolder = Path.GetDirectoryName(typeof(AlbeTix.Misc.Trns).Assembly.Location);
                var ini = Path.Combine(appFolder, "YakitoriAudioConverter.ini");
                Directory.CreateDirectory(dir.File("temp"));
                // The temp folder, .fuz to .xwm, a fixed output folder and subfolder creation are
                // set before the form exists.
                File.WriteAllText(ini, "[General]\ntempFolder=" + dir.File("temp") + "\n[Convert Options]\ninputType=.fuz\noutputType=.xwm\n" +
                    "sameAsInputFolder=False\noutputFolder=" + dir.File("out") + "\ncreateSubFolders=True\n");
                Directory.SetCurrentDirectory(appFolder);
                AppOptions.Load();
                // Load moves to the folder of the running exe, here the test host's.
                Directory.SetCurrentDirectory(appFolder);
                // The INI is deleted in finally, so a failed assert leaves no settings behind in
                // the app folder.
                try
                {
                    Run(dir, bsa, lip);
                    // On exit the options and the output folder history were saved and read back,
                    // also when started from another folder.
                    AppOptions.outputFolderHistory.Clear();
                    // Loading with the temp folder as current folder, after clearing the history,
                    // shows the values come from the INI in the app folder, not from memory.
                    Directory.SetCurrentDirectory(dir.Path);
                    AppOptions.Load();
                    Directory.SetCurrentDirectory(appFolder);
                    Assert.Equal(dir.File("out"), AppOptions.outputFolder);
                    Assert.Equal(new[] { dir.File("out") }, AppOptions.outputFolderHistory);
                    Assert.True(AppOptions.createSubFolders);
                }
                finally
                {
                    File.Delete(ini);
                }
            }
        }

        static void Run(TestFolder dir, string bsa, byte[] lip)
        {
            using (var form = new MainForm())
            {
                form.Show();
                var log = Field<RichTextBox>(form, "textLog");
                // Initialization completes while messages are pumped, so the log is polled for its
                // marker.
                PumpUntil(() => log.Text.Contains("Initialized."));
                foreach (var tool in new[] { "xWMAEncode.exe", "lame.exe", "ffmpeg.exe" })
                {
                    Assert.Contains(tool + " found.", log.Text);
                }
                Assert.Contains("Temporary folder : ", log.Text);

                // A folder (recursively), an archive, then the folder again: nothing twice.
                Call(form, "MainList_AddFiles", new List<string> { dir.File("in"), bsa, dir.File("in") });
                // Sorted by full path, the archive row comes after the two rows under in/.
                var rows = form.m_resultList.OrderBy(r => r.FilePath.FullPath).ToList();
                Assert.Equal(new[] { "a.fuz", Path.Combine("sub", "b.fuz"), Path.Combine("sound", "voice", "c.fuz") }, rows.Select(r => r.FilePath.RelativePath));
                // Archive rows display as the archive path in brackets, two spaces, then the path
                // inside it.
                Assert.Equal("[" + bsa + "]  " + Path.Combine("sound", "voice", "c.fuz"), rows[2].DisplayName);
                Assert.Equal(new[] { "Included", "None", "Included" }, rows.Select(r => r.DisplayHasLip));

                // The status asserts follow directly, so DoConvert must finish every row before
                // returning.
                form.DoConvert();
                Assert.All(rows, r => Assert.Equal(ResultStatus.Done, r.Status));
                Assert.Equal(lip, File.ReadAllBytes(dir.File(@"out/a.lip")));
                Assert.True(File.Exists(dir.File(@"out/sub/b.xwm")));
                // Subfolder creation keeps sub/ from the folder and sound/voice/ from the archive
                // under out/.
                Assert.True(File.Exists(dir.File(Path.Combine("out", "sound", "voice", "c.xwm"))));
                Assert.Contains("Converted 3 files.", log.Text);

                // Every row is Done, so deleting finished rows empties the list.
                form.MainList_DeleteDoneRows();
                Assert.Empty(form.m_resultList);

                // Added and converted again, every row is skipped: the outputs exist and
                // overwrite is off.
                Call(form, "MainList_AddFiles", new List<string> { dir.File("in"), bsa });
                form.DoConvert();
                Assert.All(form.m_resultList, r => Assert.Equal(ResultStatus.Skipped, r.Status));
                form.MainList_DeleteDoneRows();
                // Skipped rows are not removed by MainList_DeleteDoneRows, so all three stay until
                // MainList_Clear.
                Assert.Equal(3, form.m_resultList.Count);
                form.MainList_Clear(false);
                Assert.Empty(form.m_resultList);
                form.Close();
            }
        }
    }
}
