/*
 * Defines setting variables that a setting block shows to the user and feeds into its variable
 * table. The base item resolves a display name and runs save, load and reset only while the owner
 * lists it as visible. The text and list kinds store their value under prefix.name.text or
 * prefix.name.selection, drop the entry when it equals the default, and write the current value
 * into Owner.Variables. Every assignment to Value or SelectedItem publishes the variable and then
 * asks the owner to re-evaluate, so even initialization triggers evaluation.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;


using AlbeTix.Misc;


namespace AlbeTix.AudioConv
{
	public class AudConvConfigItem
	{
		public	string		VarName { get; private set; }
		public	string		DispName { get; private set; }

		/// <summary>
		/// Enabled and visible are looked up in two separate variable sets of the owner; only
		/// visibility gates saving, loading and resetting.
		/// </summary>
		public virtual bool	IsEnabled	{ get { return Owner.CurUsedVariables.Contains(VarName); } }
		public virtual bool	IsVisible	{ get { return Owner.OverallUsedVariables.Contains(VarName); } }

		protected AudConvSettingConfig Owner;


		public AudConvConfigItem(AudConvSettingConfig owner, string varName)
		{
			Owner		= owner;
			VarName		= varName;
			DispName	= "";
		}

		/// <summary>
		/// 初期化。
		/// 変数名を表示名に割り当てる。
		/// リソースファイルから初期値を設定する。
		/// </summary>
		public void Initialize(BxResFile resFile, string section)
		{
			// Example: VarName bitrate reads bitrate.name. If that entry is present it goes
			// through TrnsEval; otherwise TrnsParam is applied to the bare variable name.
			DispName = resFile.GetString(section, "" + VarName + ".name", "");

			if (!string.IsNullOrEmpty(DispName))
			{
				DispName = AudConvConfig.TrnsEval(DispName);
			}
			else
			{
				DispName = AudConvConfig.TrnsParam(VarName);
			}

			OnInitialize(resFile, section);
		}

		public void SaveSettings(BxResFile resFile, string section, string entryPrefix)
		{
			// A hidden item leaves the resource file untouched, so its stored entry survives a
			// save.
			if (!IsVisible)
			{
				return;
			}

			OnSaveSettings(resFile, section, entryPrefix);
		}
		public void LoadSettings(BxResFile resFile, string section, string entryPrefix)
		{
			if (!IsVisible)
			{
				return;
			}

			OnLoadSettings(resFile, section, entryPrefix);
		}
		public void ResetSettings()
		{
			if (!IsVisible)
			{
				return;
			}

			OnResetSettings();
		}

		protected void UpdateVariables()
		{
			// The subclass writes its value into Owner.Variables first, so the owner evaluates
			// with the new value.
			OnUpdateVariables();

			Owner.EvaluateVariables();
		}

		protected virtual void OnInitialize(BxResFile resFile, string section)
		{ }

		protected virtual void OnSaveSettings(BxResFile resFile, string section, string entryPrefix)
		{ }
		protected virtual void OnLoadSettings(BxResFile resFile, string section, string entryPrefix)
		{ }
		protected virtual void OnResetSettings()
		{ }

		protected virtual void OnUpdateVariables()
		{ }
	}


	//#####################################################################

	/// <summary>
	/// テキスト形式の変数
	/// </summary>
	//-------------------------------------------------------------------

	public class AudConvConfigTextItem : AudConvConfigItem
	{
		protected	string		_DefaultValue = "";
		public		string		DefaultValue
		{
			get
			{
				return _DefaultValue;
			}
			protected set
			{
				// null値を許さない
				if (value == null)
				{
					_DefaultValue = "";
					return;
				}

				_DefaultValue = value;
			}
		}

		protected string _Value = "";
		public	 string		Value
		{
			get
			{
				return _Value;
			}

			set
			{
				if (value == null)
				{
					_Value = "";
				}
				else
				{
					_Value = value;
				}

				// Every assignment, even of unchanged text, republishes the value and triggers
				// evaluation.
				UpdateVariables();
			}
		}

		public AudConvConfigTextItem(AudConvSettingConfig owner, string varName)
			: base(owner, varName) { }


		protected override void OnInitialize(BxResFile resFile, string section)
		{
			base.OnInitialize(resFile, section);

			DefaultValue = resFile.GetString(section, "" + VarName + ".default", "");
			// Going through the setter puts the default into the owner's variables at
			// initialization.
			Value = DefaultValue;
		}

		protected override void OnSaveSettings(BxResFile resFile, string section, string entryPrefix)
		{
			base.OnSaveSettings(resFile, section, entryPrefix);

			// Example: prefix enc and VarName bitrate give enc.bitrate.text; an empty prefix gives
			// bitrate.text.
			string entryName = (entryPrefix.Length > 0 ? entryPrefix + "." : "") + VarName + ".text";

			// デフォルト値と同じだったらエントリから削除
			if (Value == DefaultValue)
			{
				// The file keeps only values that differ from the default; loading falls back to
				// DefaultValue when the entry is missing.
				resFile.RemoveEntry(section, entryName);
				return;
			}

			resFile.Write(section, entryName, Value);
		}
		protected override void OnLoadSettings(BxResFile resFile, string section, string entryPrefix)
		{
			base.OnLoadSettings(resFile, section, entryPrefix);

			string entryName = (entryPrefix.Length > 0 ? entryPrefix + "." : "") + VarName + ".text";
			Value = resFile.GetString(section, entryName, DefaultValue);
		}
		protected override void OnResetSettings()
		{
			Value = DefaultValue;
		}

		protected override void OnUpdateVariables()
		{
			base.OnUpdateVariables();

			// 変数へ設定
			Owner.Variables[VarName] = Value;
		}
	}


	//#####################################################################

	/// <summary>
	/// コンボボックス形式の変数
	/// </summary>
	//-------------------------------------------------------------------

	public class AudConvConfigListItem : AudConvConfigItem
	{
		public	List<AudConvConfigListDispItem>	Items { get; protected set; }

		protected AudConvConfigListDispItem _DefaultItem = AudConvConfigListDispItem.EmptyItem;
		public AudConvConfigListDispItem DefaultItem
		{
			get
			{
				return _DefaultItem;
			}
			protected set
			{
				// null値を許さない
				if (value == null)
				{
					_DefaultItem = AudConvConfigListDispItem.EmptyItem;
					return;
				}

				_DefaultItem = value;
			}
		}

		protected AudConvConfigListDispItem _SelectedItem = AudConvConfigListDispItem.EmptyItem;
		public AudConvConfigListDispItem SelectedItem
		{
			get
			{
				return _SelectedItem;
			}
			set
			{
				// List.Contains compares by reference here, because the display item does not
				// override Equals. Anything outside Items, including null, falls back to
				// DefaultItem.
				if (value != null && Items.Contains(value))
				{
					_SelectedItem = value;
				}
				else
				{
					_SelectedItem = DefaultItem;
				}

				UpdateVariables();
			}
		}

		public AudConvConfigListItem(AudConvSettingConfig owner, string varName)
			: base(owner, varName)
		{
			Items = new List<AudConvConfigListDispItem>();
		}

		protected override void OnInitialize(BxResFile resFile, string section)
		{
			base.OnInitialize(resFile, section);

			// オプションリストを取得してComboBoxのアイテムとして設定する
			string[] itemStrs = resFile.GetString(section, VarName + ".list", "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			if (itemStrs.Length != 0)
			{
				foreach (var s in itemStrs)
				{
					Items.Add(new AudConvConfigListDispItem(s));
				}
			}

			// リストのサイズが０だったら今は補償しないで怒る
			if (Items.Count == 0)
			{
				throw new AudConvInvalidConfigException(section, VarName + ".list", "empty");
			}

			// デフォルトを設定
			string defValue = resFile.GetString(section, VarName + ".default", "");
			DefaultItem = AudConvConfigListDispItem.EmptyItem;	// null -> empty
			// Find returns null when no item has this value, and the setter maps that to
			// EmptyItem, so the first item becomes the default below.
			DefaultItem = Items.Find(item => item.Value == defValue);

			if (DefaultItem == null || DefaultItem == AudConvConfigListDispItem.EmptyItem)
			{
				// デフォルトは最初のアイテムを適用(今は補償しない)
				if (Items.Count > 0)
				{
					DefaultItem = Items[0];
				}
			}

			// 初期状態では設定をデフォルトにする
			SelectedItem = DefaultItem;
		}

		protected override void OnSaveSettings(BxResFile resFile, string section, string entryPrefix)
		{
			base.OnSaveSettings(resFile, section, entryPrefix);

			string entryName = (entryPrefix.Length > 0 ? entryPrefix + "." : "") + VarName + ".selection";

			// デフォルト値と同じだったらエントリから削除
			if (SelectedItem == DefaultItem)
			{
				resFile.RemoveEntry(section, entryName);
				return;
			}

			resFile.Write(section, entryName, SelectedItem.Value);
		}
		protected override void OnLoadSettings(BxResFile resFile, string section, string entryPrefix)
		{
			base.OnLoadSettings(resFile, section, entryPrefix);

			string entryName = (entryPrefix.Length > 0 ? entryPrefix + "." : "") + VarName + ".selection";
			string value = resFile.GetString(section, entryName, _DefaultItem.Value);

			// item is null when the stored value matches no entry, and the SelectedItem setter
			// then falls back to DefaultItem.
			var item = Items.Find(_ => _.Value == value);

			if (DefaultItem == null || DefaultItem == AudConvConfigListDispItem.EmptyItem)
			{
				// デフォルトは最初のアイテムを適用(今は補償しない)
				if (Items.Count > 0)
				{
					item = Items[0];
				}
			}

			SelectedItem = item;
		}
		protected override void OnResetSettings()
		{
			// With no usable default, reset keeps the current selection.
			if (DefaultItem != null && DefaultItem != AudConvConfigListDispItem.EmptyItem)
			{
				SelectedItem = DefaultItem;
			}
		}

		protected override void OnUpdateVariables()
		{
			base.OnUpdateVariables();

			// A selection that IsNull reports, meaning empty or "null", is published as an empty
			// string.
			Owner.Variables[VarName] = (SelectedItem.IsNull()) ? "" : SelectedItem.Value;
		}
	}
}
