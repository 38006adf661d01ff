/*
 * Holds the program-wide fonts, colors, display texts and toolbar images as static fields. Two
 * calls fill them in. Initialize loads the bundled bitmaps and makes icons from them. Localize
 * reads every font, color and label text through Trns and then builds the status lookup arrays
 * from those values. Forms read these fields directly, as AboutForm does for its font and log
 * colors. Until Localize runs, the fonts stay null and the colors stay Color.Empty, so it has to
 * run before such a form is created.
 */
using System;
using System.Drawing;
using System.Linq;

using AlbeTix.Misc;

namespace YakitoriAudioConverter
{
    class AppFormat
    {
        public static Font Log_Font;
        public static Font LogMenu_Font;
        public static Color Log_NormalColor;
        public static Color Log_InfoColor;
        public static Color Log_ErrorColor;
        public static Color Log_WarningColor;
        public static Color Log_DebugColor;
        public static Color Log_BackColor;

        public static Color TextBox_ErrorBackColor;
        
        //-------
        //以下メインフォーム

        public static Font MainForm_Font;
        public static Font MainForm_SmallFont;
        public static Font MainMenu_Font;
        public static Font StatusBar_Font;

        public static Font MainList_Font;
        public static Color MainList_BackColor;
        public static Color MainList_RowsBackColor;
        public static Color MainList_AltRowsBackColor;
        public static Color MainList_RowsTextColor;
        public static Color MainList_SkippedRowsTextColor;
        public static Color MainList_ErrorRowsTextColor;
        public static Color MainList_DoneRowsTextColor;
        public static Color MainList_NoLipRowsTextColor;
        public static Color MainList_BsaRowsTextColor;

        /// <summary>
        /// The English values here are what callers see if Localize never runs; Localize overwrites
        /// every one of them.
        /// </summary>
        public static class HasLipText
        {
            public static string Unchecked = "";
            public static string None = "None";
            public static string Contains = "Included";
            public static string Exists = "Exists";
        }

        public static class HasLipToolTip
        {
            public static string Unchecked = "Unchecked beacause an option is disabled.";
            public static string None = "Lip file not exist.";
            public static string Contains = "Lip file is included in fuz file.";
            public static string Exists = "Lip file exists in the same folder.";
        }

        public static class StatusText
        {
            public static string None = "";
            public static string Skipped = "Skipped";
            public static string Error = "Error";
            public static string Done = "Done";
        }

        public static class StatusToolTip
        {
            public static string Done = "Created files:";
        }

        //--------
        //以下オプション関係
        public static Font OptionForm_Font;
        public static Font OptionForm_BoldFont;

        //-------
        //以下copyrights
        public static Font AboutForm_Font;


        /// <summary>
        /// These are parallel arrays indexed by row status: 0 none, 1 skipped, 2 error, 3 done.
        /// Both stay null until Localize builds them.
        /// </summary>
        public static string[] StatusTextList;
        public static Color[] StatusColorList;
        //----------------

        public static Bitmap ToolBmp_FileOpen;
        /// <summary>
        /// Initialize makes these icons from the bitmaps below; ToolBmp_FileOpen has no icon
        /// counterpart.
        /// </summary>
        public static Icon ToolIcon_Info;
        public static Icon ToolIcon_Warn;
        public static Icon ToolIcon_Error;
        public static Bitmap ToolBmp_Info;
        public static Bitmap ToolBmp_Warn;
        public static Bitmap ToolBmp_Error;

        //-----------------
        //static コンストラクタ
        //-----------------
        static AppFormat()
        {
        }


        //----------------
        //各リソースの用意
        public static void Initialize()
        {
            //ツールバーイメージを用意
            ToolBmp_FileOpen = Properties.Resources.imageFileOpen16;
            // The top-left pixel's color is taken as the background and made transparent, so each
            // image needs its background color at (0, 0).
            ToolBmp_FileOpen.MakeTransparent(ToolBmp_FileOpen.GetPixel(0, 0));

            ToolBmp_Info = Properties.Resources.imageInfo16;
            ToolBmp_Info.MakeTransparent(ToolBmp_Info.GetPixel(0, 0));
            // GetHicon is called after MakeTransparent, so the icon keeps the same transparent
            // background.
            ToolIcon_Info = Icon.FromHandle(ToolBmp_Info.GetHicon());

            ToolBmp_Warn = Properties.Resources.imageWarn16;
            ToolBmp_Warn.MakeTransparent(ToolBmp_Warn.GetPixel(0, 0));
            ToolIcon_Warn = Icon.FromHandle(ToolBmp_Warn.GetHicon());

            ToolBmp_Error = Properties.Resources.imageError16;
            ToolBmp_Error.MakeTransparent(ToolBmp_Error.GetPixel(0, 0));
            ToolIcon_Error = Icon.FromHandle(ToolBmp_Error.GetHicon());
        }

        //------------
        //各データのローカライズ
        public static void Localize()
        {
            //----------
            //以下の共通オプションは絶対に設定される
            Log_NormalColor = Trns.GetColor("$LogText.NormalColor", "_WindowText");
            // Each color pairs a translation key with a second string: a hex value like #D000FF, a
            // color name like Blue, or an underscore-prefixed name like _Window.
            Log_InfoColor = Trns.GetColor("$LogText.InfoColor", "#D000FF");
            Log_ErrorColor = Trns.GetColor("$LogText.ErrorColor", "#FF0000");
            Log_WarningColor = Trns.GetColor("$LogText.WarningColor", "#D55500");
            Log_DebugColor = Trns.GetColor("$LogText.DebugColor", "#00C000");
            Log_BackColor = Trns.GetColor("$LogText.BackColor", "_Window");

            TextBox_ErrorBackColor = Trns.GetColor("$Color.BackErrorTextBox", "#FFC0C0");

            //----------------
            MainForm_Font = Trns.GetFont("$MainForm.Font", "MS Sans Serif,8");
            // Font strings list the family and size, plus an optional style as in the bold option
            // font.
            MainForm_SmallFont = Trns.GetFont("$MainForm.SmallFont", "MS Sans Serif,7");

            MainMenu_Font = Trns.GetFont("$MainMenu.Font", "MS Sans Serif,8");
            StatusBar_Font = Trns.GetFont("$StatusBar.Font", "MS Sans Serif,8");
            Log_Font = Trns.GetFont("$LogText.Font", "MS Sans Serif,8");
            LogMenu_Font = Trns.GetFont("$LogMenu.Font", "MS Sans Serif,8");

            //-------
            //オプション系
            OptionForm_Font = Trns.GetFont("$OptionForm.Font", "MS Sans Serif,8");
            OptionForm_BoldFont = Trns.GetFont("$OptionForm.BoldFont", "MS Sans Serif,8,bold");
            TextBox_ErrorBackColor = Trns.GetColor("$OptionForm.ErrorTextBackColor", "#F8A0F8");

            //-------
            //以下copyrights
            AboutForm_Font = Trns.GetFont("$AboutForm.Font", "MS Sans Serif,8");

            //-------
            //以下メインフォーム
            MainList_Font = Trns.GetFont("$MainList.Font", "MS Sans Serif,8");
            MainList_BackColor = Trns.GetColor("$MainList.BackColor", "_AppWorkspace");
            MainList_RowsBackColor = Trns.GetColor("$MainList.RowsBackColor", "_Window");
            MainList_AltRowsBackColor = Trns.GetColor("$MainList.AltRowsBackColor", "#EBFAFA");
            MainList_RowsTextColor = Trns.GetColor("$MainList.RowsTextColor", "_WindowText");
            MainList_SkippedRowsTextColor = Trns.GetColor("$MainList.SkippedRowsTextColor", "Blue");
            MainList_ErrorRowsTextColor = Trns.GetColor("$MainList.ErrorRowsTextColor", "Red");
            MainList_DoneRowsTextColor = Trns.GetColor("$MainList.DoneRowsTextColor", "Green");
            MainList_NoLipRowsTextColor = Trns.GetColor("$MainList.NoLipRowsTextColor", "Blue");
            MainList_BsaRowsTextColor = Trns.GetColor("$MainList.BsaRowsTextColor", "#800080");

            // These reassign the nested-class texts; the Unchecked key has nothing after its
            // comma, matching the empty initial value above.
            HasLipText.Unchecked = Trns.Get("$HasLipText.Unchecked,");
            HasLipText.None = Trns.Get("$HasLipText.None,None");
            HasLipText.Contains = Trns.Get("$HasLipText.Contains,Included");
            HasLipText.Exists = Trns.Get("$HasLipText.Exists,Exists");

            HasLipToolTip.Unchecked = Trns.Get("$HasLipToolTip.Unchecked,Unchecked beacause an option is disabled.");
            HasLipToolTip.None = Trns.Get("$HasLipToolTip.None,Lip file not exist.");
            HasLipToolTip.Contains = Trns.Get("$HasLipToolTip.Contains,Lip file is included in fuz file.");
            HasLipToolTip.Exists = Trns.Get("$HasLipToolTip.Exists,Lip file exists in the same folder.");

            StatusText.None = Trns.Get("$StatusText.None,");
            StatusText.Skipped = Trns.Get("$StatusText.Skipped,Skipped");
            StatusText.Error = Trns.Get("$StatusText.Error,Error");
            StatusText.Done = Trns.Get("$StatusText.Done,Converted");
            StatusToolTip.Done = Trns.Get("$StatusToolTip.Done,Created files:");

            // Built after StatusText and the MainList text colors are set, because the arrays hold
            // the values current at creation. Building them earlier would store the old strings
            // and empty colors.
            StatusTextList = new string[]
            {
                StatusText.None,
                StatusText.Skipped,
                StatusText.Error,
                StatusText.Done,
            };

            // Same order as StatusTextList, so a row with status index 3 (Done) is drawn in
            // MainList_DoneRowsTextColor.
            StatusColorList = new Color[]
            {
                MainList_RowsTextColor,
                MainList_SkippedRowsTextColor,
                MainList_ErrorRowsTextColor,
                MainList_DoneRowsTextColor,
            };
        }
    }
}
