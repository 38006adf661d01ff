/*
 * Loads the program's settings from an INI-style file into static fields shared across the whole
 * application, and writes them back on request. Load must run once before anything reads these
 * fields or calls Save. It reads the general and conversion sections, clamps out-of-range values,
 * picks a temp folder, and then loads the audio converter definitions and the output-folder
 * history. Save writes the same keys back, lets the converter config and the history write their
 * own sections, and then flushes the file. Forms and converter code read and change the public
 * fields directly between those two calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Windows.Forms;
using System.Drawing;

using AlbeTix.Misc;
using AlbeTix.AudioConv;

namespace YakitoriAudioConverter
{
    /// <summary>
    /// Static holder for all persisted options, so every setting has exactly one process-wide copy
    /// with no instance to pass around.
    /// </summary>
    class AppOptions
    {
        #region 一時フォルダ名 (Temporary folder name)

        // 一時フォルダ名
        public static BxTempFiles TempFiles = new BxTempFiles();
        #endregion

        #region 実行ファイルのフォルダ名 (Executable file folder name)

        // 実行ファイルのフォルダ名
        public static string exeFolder = "";
        #endregion

        #region コンポーネント (Component)

        // MainForm
        public static MainForm mainForm = null;

        // ConvOptionForm
        public static ConvOptionForm optionForm = null;

        // xWMAEncodeが利用可能かどうかのフラグ
        public static bool xwmaEncodeEnabled = false;
        /// <summary>
        /// Lameが利用可能かどうかのフラグ
        /// </summary>
        public static bool lameEnabled = false;

        /// <summary>
        /// FFmpegが利用可能かどうかのフラグ
        /// </summary>
        public static bool ffmpegEnabled = false;

        /// <summary>
        /// at3toolが利用可能かどうかのフラグ
        /// </summary>
        public static bool at3toolEnabled = false;

        /// <summary>
        /// at9toolが利用可能かどうかのフラグ
        /// </summary>
        public static bool at9toolEnabled = false;

        // xWMAEncode.exeのパス
        public static string xwmaEncodePath = "";
        #endregion

        #region AppOptionsResFile

        /// <summary>
        /// Settings file created by Load and reused by Save and the config and history helpers, so
        /// calling any of them before Load dereferences null.
        /// </summary>
        private static BxResFile m_resFile;
        public static BxResFile ResFile => m_resFile;

        #endregion

        #region アプリの動作オプション (Application Options)

        /// <summary>
        /// デバッグモードでコードを実行するかどうかのフラグ
        /// (Flag to execute code in debug mode)
        /// </summary>
        public static bool debugMode = false;

        /// <summary>
        /// テンポラリファイルのルートフォルダ
        /// (Root folder of temporary files)
        /// </summary>
        public static string tempFolder = "";

        /// <summary>
        /// 最大のスレッド数
        /// (Maximum number of threads allowed)
        /// </summary>
        public static int maxThreadsLimit = 32;

        /// <summary>
        /// .fuzファイルの読み込みをサポートするかどうかのフラグ
        /// (Flag to enable .fuz file reading)
        /// </summary>
        public static bool enableFuzMsf = false;

        /// <summary>
        /// ウインドウのクライアント領域の位置とサイズ
        /// (The position and size of the window client area)
        /// </summary>
        public static Rectangle winRect = new Rectangle(0, 0, 0, 0);

        /// <summary>
        /// ウインドウの状態
        /// (Window state)
        /// </summary>
        public static FormWindowState winState = FormWindowState.Normal;

        /// <summary>
        /// スプリッタ位置 2
        /// (Splitter position 2)
        /// </summary>
        public static int splitPos2 = 0;

        /// <summary>
        /// スプリッタ位置 3
        /// (Splitter position 3)
        /// </summary>
        public static int splitPos3 = 0;

        /// <summary>
        /// UIの言語ファイル
        /// (Language file of UI)
        /// </summary>
        public static string uiLanguage = "english";

        /// <summary>
        /// ファイルリストをグループ化表示するかどうか
        /// (Whether to group and display the file list)
        /// </summary>
        public static bool groupingFileList = true;

        /// <summary>
        /// リップ同期ファイルの存在を列表示するかどうか
        /// (Whether to display the presence of lip-sync files in a column)
        /// </summary>
        public static bool showLipExists = true;

        /// <summary>
        /// ログを折り返し表示するかどうか
        /// (Whether to wrap the log display)
        /// </summary>
        public static bool wordWrapLog = false;

        /// <summary>
        /// Last folder used to open files
        /// </summary>
        public static string lastOpenFileFolder = "";
        /// <summary>
        /// Last folder used to open folders
        /// </summary>
        public static string lastOpenFolderFolder = "";

        #region

        /// <summary>
        /// iniファイルのバージョン
        /// </summary>
        public static string iniVersion = "1.4";

        /// <summary>
        /// エラー時のスタックトレースを表示するかどうか
        /// </summary>
        public static bool debugStackTrace = false;
        #endregion
        #endregion

        #region 共通の変換オプション

        // スレッド数
        public static int maxThreads = 8;

        // 入力と同じフォルダに結果を出力するかどうか
        public static bool sameAsInputFolder = true;

        // 入力と同じフォルダにサブフォルダを作成するかどうか
        public static bool createSubFolders = false;

        // 指定した出力先フォルダ
        public static string outputFolder = "";

        // [フォルダを開く]に至った最後の出力先フォルダ
        public static string lastOpenOutputFolder = "";

        // 既存の出力ファイルを上書きするかどうかのフラグ
        public static bool overwriteFile = false;

        #region AudioConv

        /// <summary>
        /// 対応する音声ファイルを定義する
        /// </summary>
        public static AudConvConfig convConfig = null;

        #endregion

        #region 入力と出力の音声ファイルの形式

        /// <summary>
        /// 入力音声ファイルの形式
        /// </summary>
        public static AudConvFileType inputType = null;
        /// <summary>
        /// 出力音声ファイルの形式
        /// </summary>
        public static AudConvFileType outputType = null;

        /// <summary>
        /// Initial input file type
        /// </summary>
        public static string initialInputTypeName = ".fuz";

        /// <summary>
        /// Initial output file type
        /// </summary>
        public static string initialOutputTypeName = ".xwm";

        #endregion

        #region 過去に指定した出力先フォルダ

        // 出力先フォルダ履歴の保持数
        public static int outputFolderHistoryMaxCount = 10;

        // 過去に指定した出力先フォルダのリスト
        public static List<string> outputFolderHistory = new List<string>();
        #endregion
        #endregion

        #region ファイルリスト

        #region ファイルリストの列定義配列

        // ファイルリストの列定義配列
        public static Dictionary<string, ColumnDefItem> columnDef = new Dictionary<string, ColumnDefItem>();

        #endregion
        #endregion

        #region アプリケーションの初期化 (Initializing the application)

        // 	オートセーブ&オートロードファイルのオプションを読み込む
        public static void Load()
        {
            //--- アプリケーション設定ファイルを読み込む (Read application settings file)
            m_resFile = new BxResFile(false, "=", false) { Writable = true };
            // Reading happens before the working directory changes, so the settings file is
            // located independently of the later exe-folder switch.
            m_resFile.Load(AppConst.IniFileName, null);

            // 実行ファイルのフォルダに移動する
            exeFolder = Path.GetDirectoryName(Application.ExecutablePath);
            // The INI name above has no folder, so BxResFile places it beside AlbeTix.dll, in the
            // program folder, whatever directory the process started in. Relative lookups after
            // this line, such as the Res data files, resolve against the executable folder.
            Directory.SetCurrentDirectory(exeFolder);

            // " General"グループから情報を取得する
            string keyStr;
            // Window layout, language and display flags all come from the general section; the
            // same key name is reused further down for the temp-folder options.
            keyStr = AppConst.SectionGeneral;

            // iniバージョン
            iniVersion = m_resFile.GetString(keyStr, "iniVersion", "1.4");

            // 現在のバージョンに更新する
            iniVersion = "1.4";

            // デバッグモード
            debugMode = m_resFile.GetBool(keyStr, "debugMode", false);

            // UIの言語
            uiLanguage = m_resFile.GetString(keyStr, "language", "English");
            // The translation tables are initialised as soon as the language is known, before any
            // later step might produce translated text.
            Trns.Initialize(uiLanguage);

            // 画面の上左位置、幅、高さを読み取る
            int x, y, w, h;
            // Position and size are clamped below: a negative x or y becomes 0, and a width or
            // height under 20 becomes 20, so a stored x of -8 and width of 5 yields a rectangle at
            // x 0 that is 20 pixels wide; there are no upper bounds.
            x = m_resFile.GetInt(keyStr, "winX");
            y = m_resFile.GetInt(keyStr, "winY");
            w = m_resFile.GetInt(keyStr, "winWidth", 1000);
            h = m_resFile.GetInt(keyStr, "winHeight", 700);

            #region Size and position
            // xの位置が負の場合
            if (x < 0)
            {
                // 0にする
                x = 0;
            }
            // yの位置が負の場合
            if (y < 0)
            {
                // 0にする
                y = 0;
            }
            // 幅が20未満の場合
            if (w < 20)
            {
                // 20にする
                w = 20;
            }
            // 高さが20未満の場合
            if (h < 20)
            {
                // 20にする
                h = 20;
            }
            // 画面サイズ、状態を設定する
            winRect = new Rectangle(x, y, w, h);
            #endregion

            // スプリッタ位置 2
            splitPos2 = m_resFile.GetInt(keyStr, "winSplitPos2", 250);

            // スプリッタ位置 3
            splitPos3 = m_resFile.GetInt(keyStr, "winSplitPos3", 450);

            // Any positive stored value restores maximized; Save writes only 1 or 0, so a
            // minimized window is saved as 0 and reopens as Normal.
            if (m_resFile.GetInt(keyStr, "winState") > 0)
            {
                winState = FormWindowState.Maximized;
            }
            else
            {
                winState = FormWindowState.Normal;
            }
            // Missing keys fall back to the defaults given here, which take the place of the field
            // initialisers above.
            groupingFileList = m_resFile.GetBool(keyStr, "groupingFileList", true);
            lastOpenFileFolder = m_resFile.GetString(keyStr, "lastOpenFileFolder", "");
            lastOpenFolderFolder = m_resFile.GetString(keyStr, "lastOpenFolderFolder", "");
            showLipExists = m_resFile.GetBool(keyStr, "showLipExists", true);
            wordWrapLog = m_resFile.GetBool(keyStr, "wordWrapLog", true);
            debugStackTrace = m_resFile.GetBool(keyStr, "debugStackTrace");

            //--- オプション設定ファイルを読み込む (Read option setting file)

            #region " General"グループから情報を取得する (Retrieve information from the "General" group)
            keyStr = AppConst.SectionGeneral;
            // This flag must be read before LoadAudioConfig runs, because that method uses it to
            // decide whether the FuzMsf config file is loaded.
            enableFuzMsf = m_resFile.GetBool(keyStr, "enableFuzMsf", false);
            tempFolder = m_resFile.GetString(keyStr, "tempFolder", "");
            // An empty configured temp folder means a Temp subfolder beside the executable is
            // tried first.
            if (tempFolder.Length == 0)
            {
                // 実行フォルダの<Temp>
                string folder = Path.Combine(exeFolder, AppConst.TempFolderName);
                // A failure to create the folder is swallowed and tempFolder stays empty, which
                // sends control to the system temp fallback below.
                try
                {
                    Directory.CreateDirectory(folder);
                    tempFolder = folder;
                }
                catch (Exception)
                {
                    // 作成失敗
                }
            }
            // Reached both when nothing was configured and when creating the exe-side folder
            // failed, so tempFolder is never left empty after this block.
            if (tempFolder.Length == 0)
            {
                // システムで指定された%TEMP%フォルダ
                tempFolder = Path.GetTempPath();
            }
            // The temp-file helper is told the chosen root only after the fallback, so it always
            // receives a non-empty path.
            TempFiles.SetTempRootFolder(tempFolder);
            #endregion

            #region " Convert Options"グループから情報を取得する (Retrieve information from the "Convert Options" group)
            keyStr = AppConst.SectionConvOptions;
            // The limit is raised to at least the processor count; with a stored limit of 4 on an
            // 8-core machine it becomes 8, so the default maxThreads below is always within range.
            // Save writes no maxThreadsLimit key, so only a value already in the file is used.
            maxThreadsLimit = m_resFile.GetInt(keyStr, "maxThreadsLimit", 32);
            if (maxThreadsLimit < Environment.ProcessorCount)
            {
                maxThreadsLimit = Environment.ProcessorCount;
            }
            maxThreads = m_resFile.GetInt(keyStr, "maxThreads", Environment.ProcessorCount);
            // A thread count outside 1..limit is replaced by the processor count; for example, a
            // stored 0 or 64 with a limit of 32 on an 8-core machine becomes 8.
            if ((maxThreads < 1) || (maxThreads > maxThreadsLimit))
            {
                maxThreads = Environment.ProcessorCount;
            }
            sameAsInputFolder = m_resFile.GetBool(keyStr, "sameAsInputFolder", true);
            createSubFolders = m_resFile.GetBool(keyStr, "createSubFolders");
            outputFolder = m_resFile.GetString(keyStr, "outputFolder", "");
            lastOpenOutputFolder = m_resFile.GetString(keyStr, "lastOpenOutputFolder", "");
            overwriteFile = m_resFile.GetBool(keyStr, "overwriteFile");

            // The xWMA encoder path is set only when the executable is actually present beside the
            // program; otherwise xwmaEncodePath keeps its empty value.
            string wmaEncPath = Path.Combine(exeFolder, AppConst.xwmaEncodeExe);
            if (File.Exists(wmaEncPath))
            {
                xwmaEncodePath = wmaEncPath;
            }
            // Only type names are stored here; they are kept as strings, and the inputType and
            // outputType objects are not set in this method.
            initialInputTypeName = m_resFile.GetString(keyStr, "inputType", ".fuz");
            initialOutputTypeName = m_resFile.GetString(keyStr, "outputType", ".xwm");
            #endregion

            //--- AudioConfig 定義の読み込み (Load AudioConfig definition)
            LoadAudioConfig();
            //--- アウトプットフォルダ履歴を読み込む (Load output folder history)
            LoadOutputFolderHistory();

            // ファイルリスト列定義を読み込む
            columnDef = ColumnConst.DefaultColumnDef.ToDictionary(item => item.Name, item => new ColumnDefItem(item));
        }

        #region アプリケーション終了時 (At the time of exit the application)
        // Save automatically all options
        public static void Save()
        {
            #region " General"グループに情報を設定する (Set information in the "General" group)
            // The general section is rewritten from the current static fields, including any
            // window rectangle or flags changed by the forms since Load.
            string keyStr = AppConst.SectionGeneral;
            m_resFile.Write(keyStr, "iniVersion", iniVersion);
            m_resFile.Write(keyStr, "language", uiLanguage);
            m_resFile.Write(keyStr, "winX", winRect.X);
            m_resFile.Write(keyStr, "winY", winRect.Y);
            m_resFile.Write(keyStr, "winWidth", winRect.Width);
            m_resFile.Write(keyStr, "winHeight", winRect.Height);
            // Only Maximized is stored as 1; every other state is stored as 0, matching the
            // greater-than-zero test in Load.
            m_resFile.Write(keyStr, "winState", (winState == FormWindowState.Maximized) ? 1 : 0);
            m_resFile.Write(keyStr, "winSplitPos2", splitPos2);
            m_resFile.Write(keyStr, "winSplitPos3", splitPos3);
            m_resFile.Write(keyStr, "groupingFileList", groupingFileList);
            m_resFile.Write(keyStr, "lastOpenFileFolder", lastOpenFileFolder);
            m_resFile.Write(keyStr, "lastOpenFolderFolder", lastOpenFolderFolder);
            m_resFile.Write(keyStr, "showLipExists", showLipExists);
            m_resFile.Write(keyStr, "wordWrapLog", wordWrapLog);
            m_resFile.Write(keyStr, "debugStackTrace", debugStackTrace);
            #endregion

            #region " Convert Options"グループに情報を設定する (Set information in the "Convert Options" group)
            // These keys mirror those read in Load from the same section, except maxThreadsLimit,
            // which is not written.
            keyStr = AppConst.SectionConvOptions;
            m_resFile.Write(keyStr, "maxThreads", maxThreads);
            m_resFile.Write(keyStr, "sameAsInputFolder", sameAsInputFolder);
            m_resFile.Write(keyStr, "createSubFolders", createSubFolders);
            m_resFile.Write(keyStr, "outputFolder", outputFolder);
            m_resFile.Write(keyStr, "lastOpenOutputFolder", lastOpenOutputFolder);
            m_resFile.Write(keyStr, "overwriteFile", overwriteFile);
            // The type's string form is what the next Load reads back as the initial type name; a
            // null type is stored as an empty string.
            m_resFile.Write(keyStr, "inputType", inputType == null ? "" : inputType.ToString());
            m_resFile.Write(keyStr, "outputType", outputType == null ? "" : outputType.ToString());
            #endregion

            //--- AudioConfigの列定義をresFileに保存する (Save AudioConfig's column definition to resFile)
            SaveAudioConfig();
            //--- アウトプットフォルダ履歴を保存する (Save output folder history)
            SaveOutputFolderHistory();
            //--- 書き込みファイルを出力する (Output write file)
            m_resFile.Save(null, null);
        }
        #endregion
        #endregion

        #region 音声コンフィグ定義のロード
        /// <summary>
        /// Builds a fresh converter configuration each call, replacing any earlier one, then
        /// applies saved coder settings on top of the definitions.
        /// </summary>
        public static void LoadAudioConfig()
        {
            // The definitions must be loaded before the saved settings below, since those settings
            // are applied to what LoadConfig produced.
            convConfig = new AudConvConfig();

            // AudioConv_Config ファイルを一覧取得して、enableFuzMsfFlag != true なら AudioConv_FuzMsf_Config を除外
            List<string> configFiles =
            (from file in AlbeTixDataFile.GetDataFileList(AppConst.AudConfigFilePattern, AppConst.AudConfigFolder)
             where enableFuzMsf || !file.Equals(AppConst.AudConfigFuzMsfFile, StringComparison.OrdinalIgnoreCase)
             select file).ToList();
            // The file list comes from the query above: every file that matches the config pattern
            // is kept, except the FuzMsf config, which is dropped by a case-insensitive name
            // comparison unless enableFuzMsf is true.
            convConfig.LoadConfig(configFiles);

            // Coder Settings セクションから記録済みのコーダーオプション設定を読み込む
            convConfig.LoadSettings(m_resFile, AppConst.SectionCoderSettings);
        }
        #endregion

        #region AudioConfigの列定義をresFileに保存する (Saves AudioConfig column definition to resFile)

        /// <summary>
        /// Public so callers can save coder settings into the file without a full Save; nothing is
        /// flushed to disk here.
        /// </summary>
        public static void SaveAudioConfig()
        {
            // APIの「AudioConfig」の列定義を保存する
            if (convConfig != null)
            {
                // The null check covers calls made before LoadAudioConfig has created the
                // configuration.
                convConfig.SaveSettings(m_resFile, AppConst.SectionCoderSettings);
            }
        }
        #endregion

        #region アウトプットフォルダ履歴を読み込む (Read output folder history)

        /// <summary>
        /// Reads keys "0" up to one less than the history maximum (0 to 9 with the default of 10)
        /// and appends each value to the existing list without clearing it.
        /// </summary>
        private static void LoadOutputFolderHistory()
        {
            string keyStr = AppConst.SectionOutputFolderHistory;
            for (int i = 0; i < outputFolderHistoryMaxCount; ++i)
            {
                string item = m_resFile.GetString(keyStr, i.ToString(), "");
                // Empty or missing entries are skipped, so gaps collapse; stored keys 0 and 2
                // produce a two-item list in that order.
                if (!string.IsNullOrEmpty(item))
                {
                    outputFolderHistory.Add(item);
                }
            }
        }
        #endregion

        #region アウトプットフォルダ履歴を保存する (Save output folder history)

        /// <summary>
        /// The section is removed first so that keys left over from a longer earlier history do not
        /// survive; entries are then renumbered from 0.
        /// </summary>
        private static void SaveOutputFolderHistory()
        {
            string keyStr = AppConst.SectionOutputFolderHistory;
            m_resFile.RemoveSection(keyStr);
            // At most outputFolderHistoryMaxCount entries are written, taken from the front of the
            // list, so a list of 12 saves only items 0 to 9.
            for (int i = 0; i < Math.Min(outputFolderHistory.Count, outputFolderHistoryMaxCount); ++i)
            {
                m_resFile.WriteString(keyStr, i.ToString(), outputFolderHistory[i]);
            }
        }
        #endregion
    }
}
