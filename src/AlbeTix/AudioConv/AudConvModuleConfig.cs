/*
 * Reads one audio conversion module's settings from an ini-style BxResFile and builds its tables
 * of encoder and decoder definitions. LoadConfig first calls the virtual OnLoadConfig on the
 * "[prefix]Module.name" section and stops if it returns false. Otherwise it parses the Encoders
 * and Decoders sections of the same module. Each "from|to" entry becomes an AudConvCoderConfig
 * keyed by GetDictKey. Settings sections are loaded once per name and shared through
 * SettingConfigsMaster, and CoderConfigsMaster rejects keys seen before in either section. The
 * base class is treated as built-in and cannot launch anything. The external subclass finds the
 * executable next to the running assembly, probes it once by running it with versionArg, and
 * caches the result, which Launch then requires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Reflection;
using System.IO;
using AlbeTix.Misc;

namespace AlbeTix.AudioConv
{
	/// <summary>
	/// 外部プロセスモジュール設定情報クラス
	/// </summary>
	public class AudConvModuleConfig
	{
		/// <summary>
		/// モジュールのカテゴリ名取得
		/// </summary>
		public string Category { get; private set; }

		/// <summary>
		/// エラー等出力時のカテゴリプレフィックス取得
		/// </summary>
		public string CategoryPrefix
		{
			// An empty Category gives no prefix; Category "Audio" gives "Audio.", so LoadConfig
			// reads sections such as "Audio.Module.lame".
			get { return (Category.Length == 0 ? "" : Category + "."); }
		}

		/// <summary>
		/// ※このクラスで初めて定義。モジュール名
		/// </summary>
		public string ModuleName { get; private set; }

		/// <summary>
		/// ※このクラスで初めて定義。モジュールが内部モジュールならTrue、外部モジュールならFalse
		/// </summary>
		public bool BuiltIn { get; protected set; }

		/// <summary>
		/// モジュールのバージョン情報テキスト取得
		/// </summary>
		public string VersionText { get; protected set; }

		/// <summary>
		/// コマンド名を取得。内部エンコーダ等ではモジュール名と同じになる
		/// </summary>
		public virtual string CmdName { get; protected set; }

		/// <summary>
		/// $aaa などの置換変数定義
		/// </summary>
		public Dictionary<string, string> Variables { get; protected set; }

		/// <summary>
		/// 設定定義　[section]名 vs 設定定義データ
		/// </summary>
		public Dictionary<string, AudConvSettingConfig> SettingConfigsMaster { get; private set; }

		/// <summary>
		/// Coder定義　[キー] vs Coder定義データ
		/// </summary>
		public Dictionary<int, AudConvCoderConfig> CoderConfigsMaster { get; private set; }

		/// <summary>
		/// エンコーダ定義　[キー] vs Coder定義データ
		/// </summary>
		public Dictionary<int, AudConvCoderConfig> Encoders { get; private set; }

		/// <summary>
		/// デコーダ定義　[キー] vs Coder定義データ
		/// </summary>
		public Dictionary<int, AudConvCoderConfig> Decoders { get; private set; }

		/// <summary>
		/// モジュールの外部情報設定
		/// </summary>
		/// <param name="category"></param>
		/// <param name="moduleName"></param>
		public AudConvModuleConfig(string category, string moduleName)
		{
			this.Category			= category;
			this.ModuleName			= moduleName;
			this.BuiltIn			= true;
			this.VersionText		= "";
			// Setting names and variable names match case-insensitively; coder keys are plain
			// ints.
			this.SettingConfigsMaster	= new Dictionary<string, AudConvSettingConfig>(StringComparer.OrdinalIgnoreCase);
			this.Variables			= new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			this.CoderConfigsMaster	= new Dictionary<int, AudConvCoderConfig>();
			this.Encoders			= new Dictionary<int, AudConvCoderConfig>();
			// These start empty, so a module whose OnLoadConfig returns false keeps empty Encoders
			// and Decoders.
			this.Decoders			= new Dictionary<int, AudConvCoderConfig>();
		}

		/// <summary>
		/// モジュール名文字列取得
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return this.ModuleName;
		}

		/// <summary>
		/// ファイルタイプ情報（文字列）を解析。例：wav:Waveform Audio→.wav, .wave; Waveform Audio
		/// </summary>
		/// <param name="value"></param>
		/// <param name="section"></param>
		/// <param name="entry"></param>
		/// <returns></returns>
		/// <exception cref="AudConvInvalidConfigException"></exception>
		private AudConvFileType ParseFileTypeFromString(string value, string section, string entry)
		{
			// Appends the raw value so errors show which side failed; tag "wav|mp3" with value
			// "mp3" reports "wav|mp3(mp3)".
			entry = entry + "(" + value + ")";
			if (value.Length == 0)
				throw new AudConvInvalidConfigException(section, entry, "empty filetype");

			var tokens = value.Split(':');
			// A value with more than one colon, such as "a:b:c", is rejected.
			if (tokens.Length < 1 || tokens.Length > 2)
				throw new AudConvInvalidConfigException(section, entry, "must be extensions or extensions:displayname");

			var extHash = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			string dispname = "";

			if (tokens.Length >= 1)
			{
				// Each comma-separated extension is trimmed and lowercased before it is checked,
				// and the case-insensitive set drops repeats: "wav, WAVE,wav" gives {wav, wave}.
				foreach (var token in tokens[0].Split(','))
				{
					var addExt = token.Trim().ToLower();
					if (!BxPath.IsValidExtension(addExt))
						throw new AudConvInvalidConfigException(section, entry, "invalid extension");
					extHash.Add(addExt);
				}
				if (extHash.Count == 0)
					throw new AudConvInvalidConfigException(section, entry, "empty extension");
			}

			if (tokens.Length >= 2)
			{
				// Without a colon, dispname stays "". When present, it goes through
				// AudConvConfig.TrnsEval, and an empty result is an error.
				dispname = AudConvConfig.TrnsEval(tokens[1].Trim());
				if (dispname.Length == 0)
					throw new AudConvInvalidConfigException(section, entry, "empty displayname");
			}

			// The extension order comes from the HashSet and is not the order written in the file.
			return new AudConvFileType(dispname, extHash.ToArray());
		}

		/// <summary>
		/// エンコーダー/デコーダー定義読み込み
		/// EGOIST.ini または DGOIST.ini で、
		/// [Encoders.AAA] または [Decoders.AAA] セクションのいずれもこの関数を使用して解析する。
		/// AAA には AudioConverter.ini の [Encoders] または [Decoders] にある名称を指定
		/// </summary>
		/// <param name="isEncoder">エンコーダ情報の場合はTrue。デコーダの場合はFalse。</param>
		/// <param name="resFile">EGOIST.ini または DGOIST.ini の BxResFileインスタンス</param>
		/// <param name="coderSection">[Encoders/Decoders]セクション名（[Encoders.sample] などの[.]の右側がセクション名）</param>
		/// <param name="convCoders">すでに登録されている他のエンコーダ定義情報（\sでつないで複数のEncoders.セクションから定義にしたい場合など）</param>
		/// <exception cref="AudConvInvalidConfigException"></exception>
		private Dictionary<int, AudConvCoderConfig> LoadCoderConfig(
			bool isEncoder,
			BxResFile resFile,
			string coderSection,
			Dictionary<int, AudConvCoderConfig> convCoders = null)
		{
			// When the caller passes a dictionary, it is extended in place and returned, so
			// entries from several sections collect in one table.
			if (convCoders == null)
				convCoders = new Dictionary<int, AudConvCoderConfig>();

			// Each entry looks like "wav|mp3=settingName". The key holds the source and
			// destination types, and the value names a settings section.
			foreach (var tag in resFile.GetEntries(coderSection))
			{
				var settingName = resFile.GetString(coderSection, tag, "");
				if (settingName.Length == 0)
					throw new AudConvInvalidConfigException(coderSection, tag, "empty");

				var tokens = tag.Split('|');
				if (tokens.Length != 2)
					throw new AudConvInvalidConfigException(coderSection, tag, "must be from|to pair");

				var convConfig = new AudConvCoderConfig(this);
				convConfig.IsEncoder = isEncoder;
				convConfig.FromType = ParseFileTypeFromString(tokens[0], coderSection, tag);
				convConfig.ToType = ParseFileTypeFromString(tokens[1], coderSection, tag);

				// The destination side must count as a single extension according to IsSingleExt.
				if (!convConfig.ToType.IsSingleExt)
					throw new AudConvInvalidConfigException(coderSection, tag, "destination must be one extension");

				// SettingConfigMasterを検索し、なければ作成する
				if (this.SettingConfigsMaster.ContainsKey(settingName) == true)
				{
					// A setting name that is already loaded is reused, so several coders in either
					// section share one AudConvSettingConfig instance.
					convConfig.SettingConfig = this.SettingConfigsMaster[settingName];
				}
				else
				{
					var setConfig = new AudConvSettingConfig(this);
					// This throws if the named section does not exist, which aborts the whole
					// module load. Entries added before the failure stay in the master tables.
					setConfig.LoadConfig(resFile, settingName);
					this.SettingConfigsMaster.Add(settingName, setConfig);
					convConfig.SettingConfig = setConfig;
				}

				// [To][From] と同じエントリがすでにあれば重複定義なので例外。
				var newKey = convConfig.GetDictKey();
				// CoderConfigsMaster covers every entry loaded so far for this module, so a key
				// clash with an earlier entry in either section throws.
				if (this.CoderConfigsMaster.ContainsKey(newKey))
					throw new AudConvInvalidConfigException(coderSection, tag, "dupulicate coder key");

				// CoderConfigMastreに追加
				this.CoderConfigsMaster.Add(newKey, convConfig);

				// 戻り先の情報に追加
				convCoders.Add(newKey, convConfig);
			}

			return convCoders;
		}

		/// <summary>
		/// ini設定読み込み
		/// </summary>
		public bool LoadConfig(AlbeTix.Misc.BxResFile resFile)
		{
			// OnLoadConfig must run first. It fills Variables, and each new AudConvSettingConfig
			// copies them when it is constructed. A false return skips coder parsing.
			if (!OnLoadConfig(resFile, this.CategoryPrefix + "Module." + this.ModuleName))
				return false;

			// [Encoders.ModuleName]、[Decoders.ModuleName] セクション解析
			this.Encoders = LoadCoderConfig(true, resFile, this.CategoryPrefix + "Encoders." + this.ModuleName);
			this.Decoders = LoadCoderConfig(false, resFile, this.CategoryPrefix + "Decoders." + this.ModuleName);

			return true;
		}

		/// <summary>
		/// ini設定読み込み
		/// </summary>
		/// <param name="resFile"></param>
		/// <param name="section"></param>
		/// <returns>Falseならこのモジュールは無効。他に読み込むsectionもしなくて良い</returns>
		/// <exception cref="AudConvInvalidConfigException"></exception>
		public virtual bool OnLoadConfig(AlbeTix.Misc.BxResFile resFile, string section)
		{
			// Path.GetFileName removes any directory part: "bin\\lame.exe" becomes "lame.exe". An
			// empty result is a configuration error.
			this.CmdName = Path.GetFileName(resFile.GetString(section, "cmdName", ""));
			if (this.CmdName.Length == 0)
				throw new AudConvInvalidConfigException(section, "cmdName", "empty");
			return true;
		}

		/// <summary>
		/// モジュールが指定可能状態ならTrueを返す
		/// </summary>
		/// <returns></returns>
		public virtual bool IsAvairable()
		{
			return true;
		}

		/// <summary>
		/// cmdNameの形式でコマンド起動（内部モジュールでは実行不可能）
		/// </summary>
		/// <param name="arg"></param>
		/// <param name="resultText"></param>
		/// <param name="cancelToken"></param>
		/// <returns></returns>
		/// <exception cref="NotSupportedException"></exception>
		public virtual int Launch(string arg, out string resultText, CancellationToken? cancelToken = null)
		{
			// Built-in modules have no process to start, so callers must check BuiltIn before
			// calling Launch.
			throw new NotSupportedException("cannot launch built-in module");
		}
	}

	/// <summary>
	/// 外部プロセスモジュール設定情報クラス
	/// </summary>
	public class AudConvExternalModuleConfig : AudConvModuleConfig
	{
		/// <summary>
		/// ExePathの有効性を調査したか。調査済みならTrue。
		/// </summary>
		protected bool m_isAvairableChecked;

		/// <summary>
		/// ExePathの有効性。m_isAvairableChecked＝Trueかつm_isAvairable＝Trueなら有効
		/// </summary>
		protected bool m_isAvairable;

		/// <summary>
		/// [section]cmdName で指定された実行ファイル名取得
		/// </summary>
		protected string ExeName { get; private set; }

		/// <summary>
		/// コマンド実行パス。App使用
		/// </summary>
		public string ExePath { get; private set; }

		/// <summary>
		/// コマンド実行時のカレントディレクトリパス取得
		/// </summary>
		protected string ExeFolder { get; private set; }

		/// <summary>
		/// 標準出力からログを取る場合は 1、 標準エラーからログを取る場合は 2 を返す
		/// </summary>
		protected int LogStream { get; private set; }

		/// <summary>
		/// logStream で指定したログの先頭何行のログを取得するかを取得。EOF指定で999
		/// </summary>
		protected int LogVersionLines { get; private set; }

		/// <summary>
		/// コマンド名の後に指定するバージョン取得コマンド引数を取得
		/// </summary>
		protected string VersionArg { get; private set; }

		/// <summary>
		/// 共通コマンド引数取得
		/// </summary>
		protected string CommonArg { get; private set; }

		/// <summary>
		/// ExeNameを返す
		/// </summary>
		public override string CmdName
		{
			// Returns ExeName, which OnLoadConfig sets; this override ignores the base CmdName
			// value.
			get { return this.ExeName; }
		}

		/// <summary>
		/// True=ExePathの絶対パスを指定して作成プロセス起動する
		/// </summary>
		protected bool LaunchFullPath { get; private set; }

		/// <summary>
		/// 外部プロセスモジュールの設定情報
		/// </summary>
		/// <param name="moduleName"></param>
		public AudConvExternalModuleConfig(string category, string moduleName) : base(category, moduleName)
		{
			this.BuiltIn = false;	// 外部プロセス用。変更しない
			// These defaults match the fallbacks that OnLoadConfig passes to GetInt and GetString.
			this.CommonArg = this.VersionText = this.VersionArg = "";
			this.LogStream = 1;
			this.LogVersionLines = 999;
		}

		/// <summary>
		/// ini設定読み込み
		/// </summary>
		/// <param name="resFile"></param>
		/// <param name="section"></param>
		/// <returns>Falseならこのモジュールは無効。他に読み込むsectionもしなくて良い</returns>
		/// <exception cref="AudConvInvalidConfigException"></exception>
		public override bool OnLoadConfig(AlbeTix.Misc.BxResFile resFile, string section)
		{
			try
			{
				// The executable is looked for only in the folder of the executing assembly. That
				// folder is also the working directory for every launch.
				Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
				this.ExeName = Path.GetFileName(resFile.GetString(section, "cmdName", ""));
				if (this.ExeName.Length == 0)
					throw new AudConvInvalidConfigException(section, "cmdName", "empty");
				this.ExeFolder = Path.GetDirectoryName(asm.Location);
				this.ExePath = Path.Combine(this.ExeFolder, ExeName);
			}
			catch (AudConvInvalidConfigException) { throw; }
			catch (Exception e)
			{
				// Other failures, such as path errors, are rethrown as configuration errors on
				// cmdName, with the cause kept as the inner exception.
				throw new AudConvInvalidConfigException(section, "cmdName", "exception", e);
			}

			this.LogStream = resFile.GetInt(section, "logStream", 1);
			if (this.LogStream != 1 && this.LogStream != 2)
				throw new AudConvInvalidConfigException(section, "logStream", "must be 1 or 2");

			// This value is not range-checked. A value of 0 or less makes the copy loop in
			// IsAvairable run zero times, leaving VersionText empty.
			this.LogVersionLines = resFile.GetInt(section, "logVersionLines", 999);
			this.VersionArg = resFile.GetString(section, "versionArg", "");
			this.CommonArg = resFile.GetString(section, "commonArg", "");
			this.LaunchFullPath = resFile.GetBool(section, "launchFullPath", false);

			// $VARIABLE置換用定義
			this.Variables["commonarg"] = this.CommonArg;
			// These must be set before any settings object is built, because AudConvSettingConfig
			// copies Variables in its constructor.
			this.Variables["versionarg"] = this.VersionArg;

			// The availability probe runs during loading. A missing or unusable executable returns
			// false, so the module is dropped without its coders.
			if (!IsAvairable())
				return false;

			return true;
		}

		/// <summary>
		/// 外部プロセスを起動してバージョン情報を取得する
		/// </summary>
		/// <returns></returns>
		public override bool IsAvairable()
		{
			// The probe runs at most once per instance. The finally block marks it checked even
			// when launching throws, so later calls return false.
			if (this.m_isAvairableChecked)
				return this.m_isAvairable;

			this.m_isAvairable = false;
			try
			{
				// A missing file leaves the result false without starting any process.
				if (File.Exists(this.ExePath))
				{
					BxCmdLauncher cmd = new BxCmdLauncher();
					cmd.LaunchWait(this.ExePath, this.VersionArg, this.ExeFolder);
					// Stdout and stderr are joined, normalized to "\n" and split into lines. With
					// lines {"A","B","C"} and LogVersionLines 2, VersionText becomes "A\r\nB".
					string[] texts = BxCmdLauncher.ReformOutputText(cmd.StdoutText + cmd.StderrText).Replace("\r\n", "\n").Split('\n');
					this.VersionText = "";
					var count = Math.Min(texts.Length, this.LogVersionLines);
					for (var i = 0; i < count; i ++)
					{
						if (i > 0) this.VersionText += "\r\n";
						this.VersionText += texts[i];
					}
					this.m_isAvairable = true;
				}
			}
			finally
			{
				this.m_isAvairableChecked = true;
			}
			return this.m_isAvairable;
		}

		/// <summary>
		/// 外部プロセスを起動し、終了コードを返す
		/// </summary>
		/// <param name="arg"></param>
		/// <param name="resultText"></param>
		/// <param name="cancelToken"></param>
		/// <returns></returns>
		public override int Launch(string arg, out string resultText, CancellationToken? cancelToken = null)
		{
			// Only IsAvairable sets m_isAvairable, so Launch throws until a successful probe has
			// run, normally through LoadConfig.
			if (!this.m_isAvairable)
				throw new InvalidOperationException("module not avairable");

			int exitCode = 0;
			resultText = "";

			BxCmdLauncher proc = new BxCmdLauncher();
			// With launchFullPath off, only the bare file name is passed, and finding it is left
			// to BxCmdLauncher, while the probe always used the full path.
			var exePath = this.LaunchFullPath ? ExePath : ExeName;
			// The token overload is used only when a token was supplied.
			if (cancelToken.HasValue)
				exitCode = proc.LaunchWait(exePath, arg, this.ExeFolder, cancelToken.Value);
			else
				exitCode = proc.LaunchWait(exePath, arg, this.ExeFolder);
			// Only the stream chosen by logStream is returned: 2 gives stderr, and otherwise
			// stdout.
			resultText = (this.LogStream == 2 ? proc.StderrText : proc.StdoutText);
			resultText = BxCmdLauncher.ReformOutputText(resultText);
			return exitCode;
		}
	}
}
