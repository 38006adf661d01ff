/*
 * Embeds itself as a child panel (not a top-level window) that edits the conversion settings
 * stored in AppOptions. The constructor builds the controls, localizes their text, then InitForm
 * loads the saved options and fills the input format list. Picking an input format refills the
 * output format list, and picking an output format loads that input/output route's settings into
 * the hosted config panel list. Most other controls write straight into AppOptions and call
 * UpdateUIStatus, which asks the main form for the file list's status to enable or disable
 * buttons. The output folder text is checked on every change, and its result gates the Convert
 * button. The folder history lives in the output folder combo's items and is read or filled
 * through GetOutputFolderHistory and SetOutputFolderHistory.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AlbeTix.AudioConv;
using AlbeTix.FormEx;
using AlbeTix.Misc;

namespace YakitoriAudioConverter
{
	public partial class ConvOptionForm : Form
	{
		/// <summary>
		/// Created in InitForm and hosted in panel1; it shows the settings of the route chosen by
		/// the current input and output formats.
		/// </summary>
		BxAudConvConfigPanelList m_configPanelList;
		/// <summary>
		/// Assigned before InitializeComponent wires the events; both format handlers return early
		/// while it is null.
		/// </summary>
		AudConvConfig m_convConfig;
		/// <summary>
		/// The three providers show info, warning and error icons: the input format hint, the
		/// thread count warning and the invalid output folder message.
		/// </summary>
		ErrorProvider m_infoProvider;
		ErrorProvider m_warnProvider;
		ErrorProvider m_errProvider;
		/// <summary>
		/// Filled by DoLocalize and read by the handlers the next time they run.
		/// </summary>
		string m_msgChangeInputFormat;
		string m_msgMaxThreadsWarning;
		string m_msgSelectValidFolder;
		/// <summary>
		/// Starts false and is set only by cbOutputFolder_TextChanged; while true, both
		/// UpdateUIStatus and CanConvert block conversion.
		/// </summary>
		bool m_invalidOutputFolder;

		public ConvOptionForm()
		{
			m_convConfig = AppOptions.convConfig;

			InitializeComponent();
			toolTip1.AutoPopDelay = 10000;
			// Runs before InitForm, so the form is already a docked child when the config panel
			// list and providers are created.
			ChangeToChildForm();
			DoLocalize();
			InitForm();
		}

		void ChangeToChildForm()
		{
			// A Form with TopLevel false can be added to another control's Controls collection;
			// Dock Fill then makes it fill that host.
			TopLevel = false;
			FormBorderStyle = FormBorderStyle.None;
			MinimizeBox = false;
			MaximizeBox = false;
			ControlBox = false;
			Dock = DockStyle.Fill;
		}

		public void DoLocalize()
		{
			Font = AppFormat.OptionForm_Font;
			btnConvert.Font = AppFormat.OptionForm_BoldFont;

			m_msgChangeInputFormat =	Trns.Get("$Msg.HintChangeInputFormat,If you want to change input format, clear file list.");
			// With four processors this reads "Your computer has 4 processor(s). Recommended 4 or
			// less number."
			m_msgMaxThreadsWarning =	Trns.GetFormat("$Msg.HintMaxThreadsWarning,Your computer has {0} processor(s). Recommended {0} or less number.", Environment.ProcessorCount);
			m_msgSelectValidFolder =	Trns.Get("$Msg.HintSelectValidFolder,Select valid folder.");

			btnConvert.Text =								Trns.Get("$OptionForm.Convert,Convert");
			btnClearList.Text =							Trns.Get("$OptionForm.ClearList,Clear List");
			labelInputFormat.Text =					Trns.Get("$OptionForm.InputFormat,Input format:");
			labelOutputFormat.Text =				Trns.Get("$OptionForm.OutputFormat,Output format:");
			labelOutputFolder.Text =				Trns.Get("$OptionForm.OutputFolder,Output folder:");
			checkSameAsInputFolder.Text =		Trns.Get("$OptionForm.SameAsInputFolder,Same as input folder");
			checkOverwriteFile.Text =				Trns.Get("$OptionForm.OverwriteOutputFiles,Overwrite");
			checkCreateSubFolders.Text =		Trns.Get("$OptionForm.CreateSubFolders,Create subfolders");
			labelMaxThreads.Text =					Trns.Get("$OptionForm.MaxThreads,Max threads:");
			
			toolTip1.SetToolTip(checkSameAsInputFolder,	checkSameAsInputFolder.Text);
			toolTip1.SetToolTip(checkOverwriteFile,			Trns.Get("$OptionForm.OverwriteOutputFiles.Tips,"));
			toolTip1.SetToolTip(checkCreateSubFolders,	Trns.Get("$OptionForm.CreateSubFolders.Tips,"));
			toolTip1.SetToolTip(btnSelectOutputFolder,	btnSelectOutputFolder.Text);
			// A second SetToolTip on the same control replaces the first, so this localized text
			// is what the button shows.
			toolTip1.SetToolTip(btnSelectOutputFolder,	Trns.Get("$OptionForm.SelectOutputFolder,Select output folder..."));
			
			// Null on the first call from the constructor, because InitForm creates the list after
			// DoLocalize runs.
			if( m_configPanelList != null )
			{
				m_configPanelList.DoLocalize();
			}
		}

		void InitForm()
		{
			// ダブルバッファリングを有効にして描画負荷軽減
			this.SetDoubleBuffering(true);
			labelInputFormat.SetDoubleBuffering(true);
			cbInputFormat.SetDoubleBuffering(true);
			labelOutputFormat.SetDoubleBuffering(true);
			cbOutputFormat.SetDoubleBuffering(true);
			cbOutputFolder.SetDoubleBuffering(true);
			panel1.SetDoubleBuffering(true);

			m_infoProvider						= new ErrorProvider(this);
			m_infoProvider.Icon				= AppFormat.ToolIcon_Info;
			m_warnProvider						= new ErrorProvider(this);
			m_warnProvider.Icon				= AppFormat.ToolIcon_Warn;
			m_errProvider							= new ErrorProvider(this);
			m_errProvider.Icon				= AppFormat.ToolIcon_Error;

			cbOutputFolder.Text						= AppOptions.outputFolder;
			checkSameAsInputFolder.Checked			= AppOptions.sameAsInputFolder;
			checkCreateSubFolders.Checked			= AppOptions.createSubFolders;
			checkOverwriteFile.Checked				= AppOptions.overwriteFile;
			// Minimum and Maximum are set before Value, because NumericUpDown throws
			// ArgumentOutOfRangeException for a value outside its range.
			numUdMaxThreads.Minimum					= 1;
			numUdMaxThreads.Maximum					= AppOptions.maxThreadsLimit;
			numUdMaxThreads.Value					= AppOptions.maxThreads;

			m_configPanelList						= new BxAudConvConfigPanelList();
			m_configPanelList.Location				= new Point(0, 0);
			panel1.Controls.Add(m_configPanelList);
			panel1.AutoScroll						= true;

			// 入力形式リスト初期化
			cbInputFormat.Items.Clear();
			cbInputFormat.BeginUpdate();
			// Setting SelectedIndex to 0 raises SelectedIndexChanged (BeginUpdate only holds back
			// painting), so cbOutputFormat is filled before the saved output name is looked up
			// below.
			cbInputFormat.Items.AddRange(m_convConfig.GetFromTypes());
			if( cbInputFormat.Items.Count > 0 )
			{
				cbInputFormat.SelectedIndex = 0;
			}
			cbInputFormat.EndUpdate();

			// 入力形式設定
			int index = cbInputFormat.FindStringExact(AppOptions.initialInputTypeName);
			// If the saved input name is missing from the list, the first format stays selected.
			if( index >= 0 )
			{
				cbInputFormat.SelectedIndex = index;
			}

			// 出力形式設定
			index = cbOutputFormat.FindStringExact(AppOptions.initialOutputTypeName);
			// The search runs on the output list built for the selected input. If the saved output
			// type is not offered for that input, the first entry chosen by the input handler
			// stays.
			if( index >= 0 )
			{
				cbOutputFormat.SelectedIndex = index;
			}

			// 出力先フォルダボタンの画像初期化
			btnSelectOutputFolder.Image = AppFormat.ToolBmp_FileOpen;

			// 出力先フォルダの状態を設定するイベント
			cbOutputFolder.GotFocus += CbOutputFolder_GotFocus;

			// その他初期化
			UpdateUIStatus();
		}

		/// <summary>
		/// UIの状態更新
		/// </summary>
		public void UpdateUIStatus()
		{
			int waitingCount;
			// The input format can change only when status is 0, and the list can be cleared only
			// when status is positive. Convert needs a valid folder and at least one waiting file.
			int status				= AppOptions.mainForm.MainList_GetStatus(out waitingCount);
			cbInputFormat.Enabled	= (status == 0);
			btnConvert.Enabled		= (m_invalidOutputFolder == false && waitingCount > 0);
			btnClearList.Enabled	= (status > 0);
			// Reads the stored option rather than the checkbox;
			// checkSameAsInputFolder_CheckedChanged writes that option before it calls here.
			btnSelectOutputFolder.Enabled		=  (AppOptions.sameAsInputFolder == false);
			cbOutputFolder.Enabled				= (AppOptions.sameAsInputFolder == false);
		}

		/// <summary>
		/// Uses the same rule as btnConvert.Enabled but does not change any control.
		/// </summary>
		public bool CanConvert()
		{
			int waitingCount;
			AppOptions.mainForm.MainList_GetStatus(out waitingCount);
			return (m_invalidOutputFolder == false && waitingCount > 0);
		}

		private void ConvOptionForm_Load(object sender, EventArgs e)
		{
			cbInputFormat.AdjustDropDownWidth();
			cbOutputFormat.AdjustDropDownWidth();
			cbOutputFolder.AdjustDropDownWidth();
		}

		private void ConvOptionForm_Shown(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// AppOptions.inputType and outputType are kept in step with the combo selections by the
		/// SelectedIndexChanged handlers, so their display names are saved.
		/// </summary>
		private void ConvOptionForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// 入力形式と出力形式を保存して次回起動時に適用
			if( cbInputFormat.SelectedItem != null )
			{
				AppOptions.initialInputTypeName			= AppOptions.inputType.DispName;
			}

			if( cbOutputFormat.SelectedItem != null )
			{
				AppOptions.initialOutputTypeName		= AppOptions.outputType.DispName;
			}
		}

		private void btnConvert_Click(object sender, EventArgs e)
		{
			AppOptions.mainForm.DoConvert();
		}

		private void btnClearList_Click(object sender, EventArgs e)
		{
			AppOptions.mainForm.MainList_Clear(true);
		}

		private void cbInputFormat_SelectedIndexChanged(object sender, EventArgs e)
		{
			if( m_convConfig == null || cbInputFormat.SelectedIndex < 0 )
			{
				return;
			}

			// The tooltip shows the label text followed by the type's extensions joined with "/".
			AppOptions.inputType						= (AudConvFileType)cbInputFormat.Items[cbInputFormat.SelectedIndex];
			string str			= labelInputFormat.Text + " " + AppOptions.inputType.ToExtsString("/", "");
			toolTip1.SetToolTip(labelInputFormat,		str);
			toolTip1.SetToolTip(cbInputFormat,			str);
			// Keeps the current output type across the refill. If the new list holds an equal item
			// it is reselected; otherwise index 0 is used.
			AudConvFileType selectedOutputType	= null;
			if( cbOutputFormat.SelectedIndex >= 0 )
			{
				selectedOutputType						= (AudConvFileType)cbOutputFormat.Items[cbOutputFormat.SelectedIndex];
			}
			cbOutputFormat.BeginUpdate();
			cbOutputFormat.Items.Clear();
			cbOutputFormat.Items.AddRange(m_convConfig.GetToTypes(AppOptions.inputType));
			if( cbOutputFormat.Items.Count > 0 )
			{
				int index			= 0;
				if( selectedOutputType != null )
				{
					index										= cbOutputFormat.Items.IndexOf(selectedOutputType);
					if( index < 0 )
					{
						index									= 0;
					}
				}
				// Items.Clear reset SelectedIndex to -1, so this assignment always raises
				// cbOutputFormat_SelectedIndexChanged, which loads the route settings.
				cbOutputFormat.SelectedIndex	= index;
			}
			cbOutputFormat.EndUpdate();
			cbOutputFormat.AdjustDropDownWidth();
		}

		private void cbInputFormat_EnabledChanged(object sender, EventArgs e)
		{
			if( cbInputFormat.Enabled == true )
			{
				m_infoProvider.SetError(cbInputFormat, "");
			}
			else
			{
				m_infoProvider.SetError(cbInputFormat, m_msgChangeInputFormat);
			}
		}

		private void cbOutputFormat_SelectedIndexChanged(object sender, EventArgs e)
		{
			if( m_convConfig == null || cbInputFormat.SelectedIndex < 0 || cbOutputFormat.SelectedIndex < 0 )
			{
				return;
			}

			AppOptions.outputType						= (AudConvFileType)cbOutputFormat.Items[cbOutputFormat.SelectedIndex];
			string str			= labelOutputFormat.Text + " " + AppOptions.outputType.ToExtsString("/", "");
			toolTip1.SetToolTip(labelOutputFormat,		str);
			toolTip1.SetToolTip(cbOutputFormat,			str);
			// With no route for the pair, the panel list keeps the settings it already shows.
			AudConvRouteConfig config		= m_convConfig.GetRouteByTypes(AppOptions.inputType, AppOptions.outputType);
			if( config != null )
			{
				m_configPanelList.SetConfigs(config);
			}
		}
		
		private void cbOutputFolder_TextChanged(object sender, EventArgs e)
		{
			Color backColor		= SystemColors.Window;
			// Only checked when a separate folder is used: a relative path such as "out\mp3"
			// fails, and so does a rooted path to a folder that does not exist.
			if( AppOptions.sameAsInputFolder == false &&
				( System.IO.Path.IsPathRooted(cbOutputFolder.Text) == false || System.IO.Directory.Exists(cbOutputFolder.Text) == false ) )
			{
				string message			= m_msgSelectValidFolder;
				m_errProvider.SetError(cbOutputFolder, message);
				toolTip1.SetToolTip(cbOutputFolder, message);
				toolTip1.SetToolTip(labelOutputFolder, labelOutputFolder.Text + " " + message);
				backColor										= AppFormat.TextBox_ErrorBackColor;
				m_invalidOutputFolder							= true;
			}
			else
			{
				string message			= labelOutputFolder.Text + " " + cbOutputFolder.Text;
				m_errProvider.SetError(cbOutputFolder, "");
				toolTip1.SetToolTip(cbOutputFolder, message);
				toolTip1.SetToolTip(labelOutputFolder, message);

				// 実際の出力フォルダパスを設定
				AppOptions.outputFolder									= BxPath.RemoveLastDirChar(cbOutputFolder.Text);
				m_invalidOutputFolder									= false;
			}

			cbOutputFolder.BackColor									= backColor;
			UpdateUIStatus();
		}

		/// <summary>
		/// Runs the check again on focus, so a folder created or deleted since the last edit is
		/// shown straight away.
		/// </summary>
		private void CbOutputFolder_GotFocus(object sender, EventArgs e)
		{
			// 状態を即時反映させる
			this.cbOutputFolder_TextChanged(sender, e);
		}

		private void btnSelectOutputFolder_Click(object sender, EventArgs e)
		{
			FolderBrowserDialog dlg			= new FolderBrowserDialog();
			dlg.Description					= Trns.Get("$OptionForm.SelectOutputFolderDescription,Select output folder.");
			dlg.RootFolder					= Environment.SpecialFolder.MyComputer;
			dlg.SelectedPath				= AppOptions.outputFolder;
			dlg.ShowNewFolderButton			= true;
			// Setting cbOutputFolder.Text raises TextChanged, which checks the chosen path and
			// stores it again.
			if( dlg.ShowDialog(this) == DialogResult.OK )
			{
				AppOptions.outputFolder		= dlg.SelectedPath;
				AppOptions.lastOpenOutputFolder	= AppOptions.outputFolder;
				cbOutputFolder.Text			= AppOptions.outputFolder;
				cbOutputFolder.Focus();
			}
			dlg.Dispose();
		}

		private void checkSameAsInputFolder_CheckedChanged(object sender, EventArgs e)
		{
			// Stored first because cbOutputFolder_TextChanged reads this option. It is called
			// directly because resetting the text to the same value raises no TextChanged.
			AppOptions.sameAsInputFolder					= this.checkSameAsInputFolder.Checked;
			cbOutputFolder.Text								= AppOptions.outputFolder;
			cbOutputFolder_TextChanged(sender, e);
			if( !checkSameAsInputFolder.Checked )
			{
				cbOutputFolder.Focus();
			}
			UpdateUIStatus();
		}

		private void checkOverwriteFile_CheckedChanged(object sender, EventArgs e)
		{
			AppOptions.overwriteFile						= this.checkOverwriteFile.Checked;
			UpdateUIStatus();
		}

		private void checkCreateSubFolders_CheckedChanged(object sender, EventArgs e)
		{
			AppOptions.createSubFolders						= this.checkCreateSubFolders.Checked;
			UpdateUIStatus();
		}

		private void numUdMaxThreads_ValueChanged(object sender, EventArgs e)
		{
			// The control limits the value to 1 through AppOptions.maxThreadsLimit, so the cast
			// keeps a whole number in that range.
			AppOptions.maxThreads							= (int)this.numUdMaxThreads.Value;
			// For example, 8 threads on a 4-processor machine shows the warning icon; 4 or fewer
			// clears it.
			if( AppOptions.maxThreads > Environment.ProcessorCount )
			{
				m_warnProvider.SetError(numUdMaxThreads, m_msgMaxThreadsWarning);
			}
			else
			{
				m_warnProvider.SetError(numUdMaxThreads, "");
			}
			string message			= Trns.GetFormat("$Msg.HintMaxThreadsNumber,Parallel processing number is {0}.", AppOptions.maxThreads);
			toolTip1.SetToolTip(numUdMaxThreads, message);
			toolTip1.SetToolTip(labelMaxThreads, message);
			UpdateUIStatus();
		}

		/// <summary>
		/// 出力先フォルダのパスを履歴に追加し、選択状態にする
		/// </summary>
		public void AddOutputFolderHistory()
		{
			// No history is kept while output goes to the input folder or no folder is set.
			if( AppOptions.sameAsInputFolder == true )
			{
				return;
			}

			if( string.IsNullOrEmpty(AppOptions.outputFolder) == true )
			{
				return;
			}

			cbOutputFolder.BeginUpdate();

			// リストから同じアイテムを除く
			int index			= cbOutputFolder.FindStringExact(AppOptions.outputFolder);
			if( index >= 0 )
			{
				cbOutputFolder.Items.RemoveAt(index);
			}

			// 先頭に追加
			cbOutputFolder.Items.Insert(0, AppOptions.outputFolder);

			// 一定個数以上なら削除
			if( cbOutputFolder.Items.Count > AppOptions.outputFolderHistoryMaxCount )
			{
				cbOutputFolder.Items.RemoveAt(cbOutputFolder.Items.Count - 1);
			}

			// 選択状態にする
			cbOutputFolder.Text			= AppOptions.outputFolder;

			cbOutputFolder.EndUpdate();
			cbOutputFolder.AdjustDropDownWidth();
		}

		// オプション保存向けの情報をやり取りする関数
		public List<string> GetOutputFolderHistory()
		{
			List<string> ret		= new List<string>();
			// Each item is a string, because items come only from Insert here and from
			// SetOutputFolderHistory.
			foreach( string item in cbOutputFolder.Items )
			{
				ret.Add(item);
			}
			return ret;
		}

		public void SetOutputFolderHistory(List<string> list)
		{
			// Appends to any items already present; it does not remove duplicates or apply
			// outputFolderHistoryMaxCount.
			cbOutputFolder.Items.AddRange(list.ToArray());
			cbOutputFolder.AdjustDropDownWidth();
		}

	}
}
