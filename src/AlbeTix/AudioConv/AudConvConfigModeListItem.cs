/*
 * A list setting that selects a mode, where each list value maps to its own command-line template.
 * Initialization reads the list through the base class. It then requires a non-empty
 * cmdline.<value> entry for every item and throws on any gap, so CurCmdTemplate can look up the
 * template of the current selection. Such items are always enabled and visible, whatever the
 * owner's variable sets contain.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;


using AlbeTix.Misc;


namespace AlbeTix.AudioConv
{
	public class AudConvConfigModeListItem : AudConvConfigListItem
	{
		public override bool	IsEnabled	{ get { return true; } }
		public override bool	IsVisible	{ get { return true; } }


		public	Dictionary<string, string>	CmdTemplates { get; protected set; }

		public string				CurCmdTemplate			{ get
			{
				// 選択アイテムが無いときもテンプレートは無い
				if (CmdTemplates.Count <= 0)
				{
					return "";
				}

				// Template keys match list values case-insensitively.
				return CmdTemplates[SelectedItem.Value];
			}
		}


		public AudConvConfigModeListItem(AudConvSettingConfig owner, string varName) 
			: base(owner, varName)
		{
			CmdTemplates = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		}

		protected override void OnInitialize(BxResFile resFile, string section)
		{
			base.OnInitialize(resFile, section);

			//-------
			// モードごとのテンプレートをその都度装着するように配列化しておく

			// リストのサイズが0だったら補償しないで怒る
			if (Items.Count == 0)
			{
				throw new AudConvInvalidConfigException(section, VarName + ".list", "empty");
			}

			foreach (var item in Items)
			{
				string str = resFile.GetString(section, "cmdline." + item.Value, "");
				if (string.IsNullOrEmpty(str))
				{
					throw new AudConvInvalidConfigException(section, "cmdline." + item.Value, "empty");
				}
				CmdTemplates[item.Value] = str;
			}
		}

		protected override void OnUpdateVariables()
		{
			base.OnUpdateVariables();

		}
	}
};
