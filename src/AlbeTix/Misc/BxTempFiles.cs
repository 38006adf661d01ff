/*
 * Creates temporary files and folders under a chosen root folder and deletes them together at
 * cleanup or disposal. Each name starts from a base file that RenewBaseTempFile creates empty
 * under a random name. GetTempFile may append an extension to that base, and GetTempFolder appends
 * ".dir" and creates a directory. Every path handed out is recorded in TempFiles or TempDirs,
 * which CleanupTempFiles deletes, ignoring failures, and then empties. Set the root with
 * SetTempRootFolder before asking for names if the system temp path is not wanted.
 */
using AlbeTix;
using System;
using System.Collections.Generic;
using System.IO;

namespace AlbeTix.Misc
{
    public class BxTempFiles : IDisposable
    {
        // プロパティ
        protected string BaseTempFile { get; private set; }
        /// <summary>
        /// Every file path handed out, including each base file, is recorded here for
        /// CleanupTempFiles. The set ignores case, so one path in two spellings is recorded once.
        /// </summary>
        protected HashSet<string> TempFiles { get; private set; }
        protected HashSet<string> TempDirs { get; private set; }
        /// <summary>
        /// Defaults to the system temp path; SetTempRootFolder accepts only a folder that already
        /// exists.
        /// </summary>
        private string TempRootFolder { get; set; }

        // Dispose
        private bool m_disposed;

        // constractor/destractor
        public BxTempFiles()
        {
            this.BaseTempFile = "";
            this.TempRootFolder = Path.GetTempPath();
            this.TempFiles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            this.TempDirs = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        }

        // Dispose
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Cleanup runs only when disposing is true, and m_disposed turns any later call into a
        /// no-op.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (this.m_disposed)
            {
                return;
            }

            if (disposing)
            {
                this.CleanupTempFiles();
            }

            this.m_disposed = true;
        }

        //------------------------------------------
        // \brief ★古いメソッド。代わりに "SetTempRootFolder(string)" を使用すること。
        //------------------------------------------
        [Obsolete("古いメソッド。代わりに 'SetTempRootFolder(string)' を使用すること。")]
        public void SetTempFolder(string tempFolder)
        {
            this.SetTempRootFolder(tempFolder);
        }

        //------------------------------------------
        // \brief 一時ファイル/ディレクトリを作成するベースフォルダを設定する
        //------------------------------------------
        public void SetTempRootFolder(string tempFolder)
        {
            if (string.IsNullOrEmpty(tempFolder))
            {
                throw new ArgumentException("temp folder name is empty");
            }

            if (Directory.Exists(tempFolder) == false)
            {
                throw new DirectoryNotFoundException();
            }

            this.TempRootFolder = tempFolder;
        }

        //------------------------------------------
        // 一時ファイル/ディレクトリを作成するベースフォルダの取得
        //------------------------------------------
        public string GetTempRootFolder()
        {
            return this.TempRootFolder;
        }

        //-------------------------
        // 一時ファイルをクリーンアップする。
        //-------------------------
        public void CleanupTempFiles()
        {
            this.BaseTempFile = "";

            // 一時ファイルを削除
            foreach (var tempfile in this.TempFiles)
            {
                // Failures, such as a file that is still open, are ignored so that the remaining
                // paths are still tried. The set is cleared anyway, so such a file is no longer
                // tracked.
                try
                {
                    File.Delete(tempfile);
                }
                catch (Exception)
                {
                    // do nothing
                }
            }
            this.TempFiles.Clear();

            // 一時ディレクトリを削除
            foreach (var dirname in this.TempDirs)
            {
                try
                {
                    // Keeps a drive root from being deleted: the path must be longer than a root
                    // such as c:\ and must differ from its own root. Directory.Delete with true
                    // removes all contents.
                    if (dirname.Length > @"c:\".Length)
                    {
                        string root = Path.GetPathRoot(dirname);
                        if (dirname.Equals(root, StringComparison.OrdinalIgnoreCase) == false)
                        {
                            Directory.Delete(dirname, true);
                        }
                    }
                }
                catch (Exception)
                {
                    // do nothing
                }
            }

            this.BaseTempFile = "";
            this.TempDirs.Clear();
        }

        //-------------------------
        // ベースになる一時ファイルを作成する。
        //-------------------------
        private void RenewBaseTempFile()
        {
            bool created = false;

            // Up to ten random names are tried. FileMode.CreateNew fails if the name is taken
            // between the Exists check and the create, and the catch then moves on to the next
            // name.
            for (int i = 0; i < 10; ++i)
            {
                string tempfile = Path.Combine(this.TempRootFolder, Path.GetRandomFileName());

                if (File.Exists(tempfile) == false)
                {
                    try
                    {
                        // The file is created empty and closed at once; only its existence and its
                        // name are used.
                        using (var fs = new FileStream(tempfile, FileMode.CreateNew, FileAccess.Write, FileShare.Read))
                        {
                        }

                        this.BaseTempFile = tempfile;
                        this.TempFiles.Add(this.BaseTempFile);
                        created = true;
                        break;
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }
            }

            if (created == false)
            {
                // After ten failed attempts, an IOException is thrown with a message from
                // Trns.Get.
                string msg = Trns.Get("$AlbeTix.BxTempFiles.UnableToCreateTempFile,Unable to create temporary file.", false);
                throw new IOException(msg);
            }
        }

        //------------------------------------------
        // \brief 一時ファイルを作成して一時ファイル名を返す。
        // \param
        // ext ファイル名の拡張子(任意)
        // renew ファイルを作り直す場合はtrue
        //------------------------------------------
        public string GetTempFile(string ext = "", bool renew = true)
        {
            // With renew false the current base is reused, so GetTempFile(".a", false) and
            // GetTempFile(".b", false) return the same base name ending in .a and .b. Only the
            // path is returned; a file with the extension is not created.
            if (renew || string.IsNullOrEmpty(this.BaseTempFile))
            {
                this.RenewBaseTempFile();
            }

            // 一時ファイル名を作る
            string tempfile = this.BaseTempFile + ext;

            // 拡張子付き一時ファイルであれば管理に登録する
            // (拡張子指定無しは、内部ベース一時ファイルとして登録していいるため。)
            if (ext.Length > 0)
            {
                // Without an extension, the returned path is the base file itself, which
                // RenewBaseTempFile has already recorded.
                this.TempFiles.Add(tempfile);
            }

            return tempfile;
        }

        //------------------------------------------
        // \brief 一時フォルダを作成して一時フォルダ名を返す。
        // \return 一時フォルダのパス
        // \exception IOException 一時フォルダを作成できない場合
        //------------------------------------------
        public string GetTempFolder()
        {
            this.RenewBaseTempFile();
            // The folder takes the name of a freshly created base file plus ".dir"; the base file
            // stays recorded for deletion.
            string dir = this.BaseTempFile + ".dir";
            // Clearing the base makes the next GetTempFile with renew false create a new base
            // rather than reuse this one.
            this.BaseTempFile = "";

            try
            {
                Directory.CreateDirectory(dir);
            }
            catch (Exception)
            {
                // Any failure becomes an IOException, and the folder is not recorded.
                string msg = Trns.Get("$AlbeTix.BxTempFiles.UnableToCreateTempFolder,Unable to create temporary folder.", false);
                throw new IOException(msg);
            }

            this.TempDirs.Add(dir);

            return dir;
        }
    }
}
