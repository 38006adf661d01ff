using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;

namespace AlbeTix.AudioConv
{
	/// <summary>
	/// 外部プロセスコーデック設定情報クラス
	/// </summary>
	public class AudConvSettingConfig
	{
		/// <summary>
		/// 設定のモジュール情報取得
		/// </summary>
		public AudConvModuleConfig ModuleConfig { get; protected set; }

		/// <summary>
		/// 設定で初めて定義。設定名を取得
		/// </summary>
		public string ConfigName { get; protected set; }

		/// <summary>
		/// 設定で初めて定義。表示名を取得
		/// </summary>
		public string DisplayName { get; protected set; }

		/// <summary>
		/// $aaa などの置換変数定義
		/// </summary>
		public Dictionary<string, string> Variables { get; protected set; }

		/// <summary>
		/// 定義ファイル記載の全体設定で使われている置換変数の一覧（"$"記号は入っていない）
		/// </summary>
		public HashSet<string> OverallUsedVariables { get; protected set; }

		/// <summary>
		/// CurCommandArg計算に使った var 文字列一覧
		/// </summary>
		public HashSet<string> CurUsedVariables { get; protected set; }

		/// <summary>
		/// CurParams.* を置換した後の　CurCommandArgを取得/設定　　※変数は置換済み
		/// </summary>
		protected string CurCommandArg { get; set; }

		/// <summary>
		/// 第一パラメータ。cmdTemplate 等
		/// </summary>
		public AudConvConfigModeListItem Mode { get; protected set; }

		/// <summary>
		/// ※このクラスで初めて定義。Mode → params の順に保持
		/// </summary>
		public List<AudConvConfigItem> ParamsList { get; protected set; }

		/// <summary>
		/// ※このクラスで初めて定義。パラメータ辞書型
		/// </summary>
		public Dictionary<string, AudConvConfigItem> ParamsDict { get; protected set; }

		/// <summary>
		/// 第二ラメータ。customArg1
		/// </summary>
		public AudConvConfigTextItem CustomArg1 { get; protected set; }

		/// <summary>
		/// 第三パラメータ。customArg2
		/// </summary>
		public AudConvConfigTextItem CustomArg2 { get; protected set; }

		/// <summary>
		/// 初期設定
		/// </summary>
		/// <param name="convModule"></param>
		public AudConvSettingConfig(AudConvModuleConfig convModule)
		{
			this.ModuleConfig = convModule;
			this.ConfigName = this.DisplayName = "";
			this.Variables = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			this.OverallUsedVariables = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			this.CurUsedVariables = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

			this.Mode = new AudConvConfigModeListItem(this, "mode");
			this.CustomArg1 = new AudConvConfigTextItem(this, "customarg1");
			this.CustomArg2 = new AudConvConfigTextItem(this, "customarg2");
			this.ParamsList = new List<AudConvConfigItem>();
			this.ParamsDict = new Dictionary<string, AudConvConfigItem>(StringComparer.OrdinalIgnoreCase);

			foreach (var key in convModule.Variables.Keys)
				this.Variables.Add(key, convModule.Variables[key]);
		}

		/// <summary>
		/// 設定名取得
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return this.ConfigName;
		}

		/// <summary>
		/// テキスト文字列内の多重空白を抑制する（後ろの文字列は意味的に必ず空白が必要であるため）
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		protected static string SuppressUnnecessaryBlanks(string str)
		{
			// Trim and collapse runs of two or more whitespace characters to one space; "a \t b"
			// becomes "a b".
			return Regex.Replace(str.Trim(), @"\s[\s]+", " ");
		}

		/// <summary>
		/// テキスト文字列内の置換変数等の置換処理、条件指定
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		protected static string EvaluateVarString(string str, Dictionary<string, string> vars = null, HashSet<string> usedVars = null)
		{
			// $aaa --> 変数置換
			string val = Regex.Replace(str, @"\$[0-9A-Za-z_\-\.]+", (match) =>
			{
				// The pattern needs at least one name character, so every match holds a name after
				// the "$".
				if (match.Length >= "$a".Length)
				{
					var name = match.Value.Substring(1);
					// Unknown names are recorded as used too, which is how load time gathers names
					// from templates without values.
					if (usedVars != null) usedVars.Add(name);
					if (vars != null && vars.ContainsKey(name))
						return vars[name];
				}
				// Unresolved variables are left as written so a later pass, such as GetCommandArg,
				// can fill them in.
				return match.Value;
			});

			// The conditional form is only resolved when values are supplied, so a load-time scan
			// keeps it intact.
			if (vars != null)
			{
				// ${ccc:$aaa} --> $aaa の値に文字が入っていればccc 無ければ空白
				val = Regex.Replace(val, @"\$\{[^}]*\}", (match) =>
				{
					if (match.Length <= "${}".Length)
						return "";

					// "${-q:x}" gives tokens "-q" and "x" and yields "-q"; an empty second part
					// yields "". Inner $vars were replaced in the first pass; one still unresolved
					// there, such as $in before GetCommandArg, keeps the form for the later pass.
					var tokens = match.Value.Substring(2, match.Length - "${}".Length).Split(':');
					if (tokens.Length < 2)
						return "";
					if (Regex.IsMatch(tokens[1], @"^\$[0-9A-Za-z_\-\.]+$"))
						return match.Value;
					return (tokens[1].Length > 0 ? tokens[0] : "");
				});
			}

			return val;
		}

		/// <summary>
		/// [モード名]セクション解析
		/// </summary>
		/// <param name="resFile"></param>
		/// <param name="section"></param>
		/// <exception cref="AudConvInvalidConfigException"></exception>
		public void LoadConfig(AlbeTix.Misc.BxResFile resFile, string section)
		{
			this.ConfigName = section;	// once defined in this class

			// Section names match case-insensitively, in line with the ordinal-ignore-case
			// dictionaries.
			if (!resFile.GetSections().Contains(section, StringComparer.OrdinalIgnoreCase))
				throw new AudConvInvalidConfigException(section, "", "section not found");

			this.DisplayName = resFile.GetString(section, "name", this.ConfigName);
			this.DisplayName = AudConvConfig.TrnsEval(this.DisplayName);

			// Mode のリストを読み込む
			this.Mode.Initialize(resFile, section);
			// Only collects variable names used by any mode template; the evaluated strings are
			// discarded.
			foreach (var item in this.Mode.CmdTemplates.Values)
				EvaluateVarString(item, null, this.OverallUsedVariables);

			// 固定パラメータ customArg1 / customArg2 を読み込む
			this.CustomArg1.Initialize(resFile, section);
			this.CustomArg2.Initialize(resFile, section);

			// params で指定された項目を取得
			foreach (var fullvalue in resFile.GetStringList(section, "params", new List<string> { }))
			{
				if (!string.IsNullOrEmpty(fullvalue))
				{
					var tokens = fullvalue.ToLower().Split('.');
					if (tokens.Length != 2)
						throw new AudConvInvalidConfigException(section, "params", "invalid format: " + fullvalue);

					// The reserved items are built in the constructor and added below, so listing
					// them in params is allowed but skipped.
					if (tokens[0] == "mode" && tokens[1] == "list")
						continue;

					if (tokens[0] == "customarg1" && tokens[1] == "text")
						continue;

					if (tokens[0] == "customarg2" && tokens[1] == "text")
						continue;

					// 予約語が指定されたらエラー
					if (tokens[0] == "mode" || tokens[0] == "customarg1" || tokens[0] == "customarg2")
						throw new AudConvInvalidConfigException(section, "params", "can't use reserved parameter: " + fullvalue);

					// Only list-type parameters can be declared through params.
					if (tokens[1] != "list")
						throw new AudConvInvalidConfigException(section, "params", "unsuppoeted parameter type: " + fullvalue);

					var view = new AudConvConfigListItem(this, tokens[0]);
					view.Initialize(resFile, section);

					// タグ名重複チェック
					if (this.ParamsDict.ContainsKey(view.VarName))
						throw new AudConvInvalidConfigException(section, "params", "duplicated parameter: " + fullvalue);

					this.ParamsList.Add(view);
					this.ParamsDict.Add(view.VarName, view);
				}
			}

			// Mode, customArg, params.* では、OverallUsedVariablesにすでに使用した変数が登録されている。
			// 登録済みでない変数名が、params で取得した変数にあったら、それはUnused状態なのでエラー
			foreach (var name in this.ParamsDict.Keys)
			{
				// Every declared parameter must appear in some mode template; a typo in either
				// place is caught here.
				if (!this.OverallUsedVariables.Contains(name))
					throw new AudConvInvalidConfigException(section, name, "defined but unused");
			}

			// Modeを最初に、CustomArg1/2を最後に持ってくる
			this.ParamsList.Insert(0, Mode);
			this.ParamsDict.Add(Mode.VarName, Mode);
			this.ParamsList.Add(CustomArg1);
			this.ParamsDict.Add(CustomArg1.VarName, CustomArg1);
			this.ParamsList.Add(CustomArg2);
			this.ParamsDict.Add(CustomArg2.VarName, CustomArg2);

			OnLoad(resFile, section);
			// Must run after the parameters are loaded so the current mode template is resolved
			// into CurCommandArg.
			EvaluateVariables();
		}

		/// <summary>
		/// 設定を保存する
		/// </summary>
		/// <param name="resFile"></param>
		/// <param name="section"></param>
		public void SaveSettings(AlbeTix.Misc.BxResFile resFile, string section)
		{
			foreach (var item in this.ParamsList)
				item.SaveSettings(resFile, section, this.ConfigName);
		}

		/// <summary>
		/// 設定を読み込む
		/// </summary>
		/// <param name="resFile"></param>
		/// <param name="section"></param>
		public void LoadSettings(AlbeTix.Misc.BxResFile resFile, string section)
		{
			foreach (var item in this.ParamsList)
				item.LoadSettings(resFile, section, this.ConfigName);
		}

		/// <summary>
		/// 設定をリセットする。
		/// </summary>
		public void ResetSettings()
		{
			foreach (var item in this.ParamsList)
				item.ResetSettings();
		}

		/// <summary>
		/// 追加、再評価の必要が発生したら、このメソッドを使ってCurCommandArg変数等を更新する
		/// </summary>
		public void EvaluateVariables()
		{
			// Cleared on each call so it holds only the variables of the template now selected.
			this.CurUsedVariables.Clear();

			// CurCommandArg変数を更新する
			this.CurCommandArg = EvaluateVarString(this.Mode.CurCmdTemplate, this.Variables, this.CurUsedVariables);

			// CurCommandArgが ""; ""; のように無駄な空白を含んでいると、
			// あとでコマンド引数作成時に "" "" "" のようになってしまうので、
			// すくなくとも1つの空白のみを残し、あとは削除する
			this.CurCommandArg = SuppressUnnecessaryBlanks(this.CurCommandArg);
		}

		/// <summary>
		/// コマンドラインを表示する設定ならTrueを返す
		/// </summary>
		public bool IsCommandVisible()
		{
			return !ModuleConfig.BuiltIn;	// Trueでコマンドラインを表示、 Falseで表示なし
		}

		/// <summary>
		/// 現設定での短縮コマンド行文字列取得
		/// </summary>
		/// <returns></returns>
		public string GetShortCommandLine(string srcFile, string destFile)
		{
			if (IsCommandVisible())
				return "\"" + ModuleConfig.CmdName + "\" " + GetCommandArg(srcFile, destFile);
			return "";
		}

		/// <summary>
		/// 現設定でのコマンド引数文字列取得
		/// </summary>
		/// <returns></returns>
		public string GetCommandArg(string srcFile, string destFile)
		{
			// コマンド入力
			string inExt = Path.GetExtension(srcFile);
			// Path.GetExtension returns ".wav"; the dot is removed so $inext gives "wav".
			if (inExt.StartsWith("."))
				inExt = inExt.Substring(1);
			string outExt = Path.GetExtension(destFile);
			if (outExt.StartsWith("."))
				outExt = outExt.Substring(1);

			Dictionary<string, string> vars = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			// Paths are wrapped in quotes so spaces survive; an empty path gives an empty value
			// rather than "".
			vars["in"] = (srcFile.Length > 0 ? "\"" + srcFile + "\"" : "");
			vars["inext"] = inExt;
			vars["out"] = (destFile.Length > 0 ? "\"" + destFile + "\"" : "");
			vars["outext"] = outExt;
			// Second pass: only $in/$inext/$out/$outext are left unresolved by EvaluateVariables
			// and are filled here.
			return EvaluateVarString(this.CurCommandArg, vars, null);
		}

		/// <summary>
		/// 子クラス用。この処理のあとで ParamsList, ParamsDict を構築する
		/// </summary>
		/// <param name="resFile"></param>
		/// <param name="section"></param>
		/// <exception cref="AudConvInvalidConfigException"></exception>
		protected virtual void OnLoad(AlbeTix.Misc.BxResFile resFile, string section)
		{
		}
	}
}
