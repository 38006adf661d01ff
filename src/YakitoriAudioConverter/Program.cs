/*
 * Entry point. It loads the shared options, runs the main window, shows any exception it catches
 * in a message box along with the exception text, and disposes the temporary file store in a
 * finally block.
 */
using System;
using System.Windows.Forms;
using AlbeTix.Misc;

namespace YakitoriAudioConverter {
    static class Program {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>

        [STAThread]
        static void Main() {
            try {
                // 共通設定
                AppOptions.Load();

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new MainForm());
            } catch (Exception excp) {
                // The lookup key carries its English fallback after the comma.
                MessageBox.Show(Trns.Get("$Msg.InitializeFailed,Initialize failed. Some important files are missing.", false)
                    + "\r\n" + excp.ToString(), AppConst.AppName,
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
            } finally {
                AppOptions.TempFiles.Dispose();
            }
        }
    }
}
