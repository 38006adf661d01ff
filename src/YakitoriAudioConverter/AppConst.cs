using System;

namespace YakitoriAudioConverter
{
    class AppConst
    {
        public const string AppName = "YakitoriAudioConverter";
        public const string AppFullName = "Yakitori Audio Converter";
        public const string AppSubTitle = "Yakitori Audio Converter";
        public const string AppVersion = "1.4";
        public const string Copyright = "Copyright(C)2016,2018, NorveRel, All Rights Reserved.";

        public const string ModMainUrl = "https://www.nexusmods.com/skyrim/mods/73100";

        /// <summary>
        /// Each inner array is a name and URL pair; AboutForm reads index 0 and 1 of every entry,
        /// so each needs at least two elements.
        /// </summary>
        public static readonly string[][] Copyright_OfficialSiteUrls =
        {
            new string[]{"NexusMods Skyrim", "https://www.nexusmods.com/skyrim/mods/73100"},
            new string[]{"NexusMods Skyrim Special Edition", "https://www.nexusmods.com/skyrimspecialedition/mods/17765"},
            new string[]{"NexusMods Fallout 4", "https://www.nexusmods.com/fallout4/mods/9322"},
        };

        public static readonly string[][] Copyright_SupportersSiteUrls =
        {
            new string[]{"Skyrim Mod Database (Japanese)", "http://skyrim.2game.info/detail.php?id=73100"},
            new string[]{"Skyrim Special Edition Mod Database (Japanese)", "http://skyrimspecialedition.2game.info/detail.php?id=17765"},
            new string[]{"Fallout4 Mod Database (Japanese)", "http://fallout4.2game.info/detail.php?id=9322"},
        };

        /// <summary>
        /// Headers end in CRLF because AboutForm appends them and then the body directly, with no
        /// line break added between.
        /// </summary>
        public const string Copyright_OfficialSiteHeader = "Official Sites\r\n";
        public const string Copyright_SupportersSiteHeader = "Supporters Sites\r\n";

        public const string Copyright_ThanksHeader = "Special Thanks\r\n";
        /// <summary>
        /// Lines indented with a tab line up on the tab stops AboutForm sets on its text box; every
        /// line, including the last, ends in CRLF so the next appended section starts on a new
        /// line.
        /// </summary>
        public const string Copyright_ThanksBody =
            "RiverFox for his Skyrim Audio Converter\r\n" +
            "\thttps://www.nexusmods.com/skyrim/mods/8303/\r\n" +
            "\tHis work gave me a big inspiration on developing this tool. Many thanks!\r\n" +
            "Unofficial Elder Scrolls Pages for mod file format refference\r\n" +
            "\thttp://www.uesp.net/wiki/\r\n" +
            "\tThe information on this page is very helpful to me.\r\n" +
            "AFK Mods forum members for informations of plugin file format.\r\n" +
            "\thttps://afkmods.iguanadons.net/\r\n" +
            "\tThe discussion on the file format on this forum was very useful to me.\r\n" +
            "And, thanks for all over the modding community, Nexus Mods, Bethesda and YOU!\r\n";
        public const string Copyright_LibHeader = "Libraries and Tools\r\n";
        public const string Copyright_LibBody =
            "LZ4 for .NET https://github.com/IonKiwi/lz4.net\r\n" +
            "Copyright(c) 2016, MapleOwl\r\n" +
            "Copyright(c) 2011-2014, Sam Example, All rights reserved.\r\n";

        //----------------
        //ini ファイルの名前
        public const string IniFileName = AppName + ".ini";

        public const string AudConfigFolder = "Res";
        public const string AudConfigFuzMsfFile = AppName + "_AudioConv_FuzMsf_Config.txt";
        /// <summary>
        /// This is a regular expression, not a literal name: the dot is escaped and .+ matches the
        /// variant, so AudConfigFuzMsfFile, YakitoriAudioConverter_AudioConv_FuzMsf_Config.txt,
        /// matches it with FuzMsf as the middle part.
        /// </summary>
        public const string AudConfigFilePattern = AppName + @"_AudioConv_.+_Config\.txt";

        //一時フォルダーの名前
        public const string TempFolderName = "Temp";

        //セクション名
        public const string SectionGeneral = "General";
        public const string SectionConvOptions = "Convert Options";
        public const string SectionCoderSettings = "Coder Settings";
        public const string SectionOutputFolderHistory = "Output Folder History";

        /// <summary>
        /// These are bare file names with no folder; AboutForm instead runs a full path taken from
        /// AppOptions.
        /// </summary>
        public const string xwmaEncodeExe = "xWMAEncode.exe";
        public const string lameExe = "lame.exe";
        public const string ffmpegExe = "ffmpeg.exe";
        public const string at3toolExe = "PS3_at3tool.exe";
        public const string at9toolExe = "PS4_at9tool.exe";
    }
}
