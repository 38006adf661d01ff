/*
 * Main window of the audio converter. It gathers loose files, folders and entries inside bsa
 * archives into a grouped, sortable check list, converts the checked rows on pooled worker tasks,
 * and writes colored lines to a rich text log. Files arrive by drag and drop (deferred by a
 * timer), by the open dialogs or as command-line arguments, and all of them pass through
 * MainList_AddFiles to MainList_AddItem, which keeps m_resultList, m_resultNames and the ListView
 * rows in step. DoConvert calls ConvStart, which shows a modal progress form while ConvertMainTask
 * keeps a fixed number of task slots busy with ConvertFileTask calls; the results are copied back
 * to the rows once the run ends. Programmatic changes to rows, checks and sorting are wrapped in
 * m_listView1_Locker, because listView1_ItemCheck lets a change through untouched only while that
 * counter is held. The static Log* methods reach the log box through AppOptions.mainForm and
 * marshal to the UI thread, so worker tasks can call them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using AlbeTix.AudioConv;
using AlbeTix.FormEx;
using AlbeTix.Misc;
using AlbeTix.Tes;

namespace YakitoriAudioConverter {
	public class MainForm : Form {
		/// <summary>
		/// Replaced with a fresh source at the start of each conversion in ConvStart.
		/// ConvertMainTask and each ConvertFileTask read its Token, and each converter is handed
		/// the source itself, so all parts of one run observe the same cancellation. It is static
		/// and volatile so worker threads see the newest instance.
		/// </summary>
		public static volatile CancellationTokenSource m_cancelTokenSource = new CancellationTokenSource();

		/// <summary>
		/// Delegate shapes that let LogClear and _LogWriteByColor call themselves again through
		/// Control.Invoke when they are called from a thread other than the UI thread.
		/// </summary>
		private delegate void LogClearCallback();
		private delegate string LogWriteCallback(Color color, string msg);
		/// <summary>
		/// Static lock shared by every log append and clear, because all of them write to the same
		/// RichTextBox and its selection.
		/// </summary>
		private static object m_logLocker = new object();

		private class LockCounter {
			private int m_count;
			public int Count { get { return m_count; } }
			private string m_name = "";

			public LockCounter(string name) {
				m_count = 0;
				m_name = name;
			}
			public void BeginLock() {
				if(m_count == 0) {
					MainForm.LogDebugFormat("@BEGINLOCK {0}\n", m_name);
				}
				m_count++;
			}
			public void EndLock() {
				// An EndLock with no matching BeginLock throws instead of letting the count go
				// negative, so the imbalance surfaces at the call that caused it.
				if(m_count == 0) {
					throw new InvalidOperationException("begin count != end count");
				}
				m_count--;
				if(m_count == 0) {
					MainForm.LogDebugFormat("@ENDLOCK {0}\n", m_name);
				}
			}
			/// <summary>
			/// Drops any nesting depth straight to zero, whatever BeginLock calls are still
			/// outstanding; an EndLock from one of those callers would then throw.
			/// </summary>
			public void ResetLock() {
				m_count = 0;
				MainForm.LogDebugFormat("@RESETLOCK {0}\n", m_name);
			}
			public bool IsLocked() {
				return m_count > 0;
			}
			public bool IsFree() {
				return m_count == 0;
			}
		}

		/// <summary>
		/// One ResultItem per row. MainList_AddItem, MainList_RemoveItem, MainList_DeleteDoneRows
		/// and MainList_Clear keep it in step with m_resultNames and listView1.
		/// </summary>
		public List<ResultItem> m_resultList = new List<ResultItem>();
		/// <summary>
		/// Holds the display names already listed and compares them ignoring case. MainList_AddItem
		/// rejects any name found here, so adding the same folder a second time adds nothing.
		/// </summary>
		public HashSet<string> m_resultNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);     //Distinct for Directory
		/// <summary>
		/// Maps a help menu item's Tag to the temp text file that holds that tool's help output, so
		/// each help command runs only once per session.
		/// </summary>
		private Dictionary<string, string> m_commandHelpFiles = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		private Dictionary<string, string> m_extractBsaFiles = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		private BxToolTip m_bxToolTip;
		/// <summary>
		/// The only comparer used for listView1. Many methods detach it (sorter set to null) while
		/// they change rows in bulk, so the ListView does not re-sort on every insert, and then
		/// reattach it and call MainList_Sort.
		/// </summary>
		private BxListViewItemComparer m_listViewSorter;
		/// <summary>
		/// Held around programmatic changes to rows, checks, groups and sorting. While it is held,
		/// listView1_ItemCheck returns at once and tooltips are neither shown nor hidden.
		/// </summary>
		private LockCounter m_listView1_Locker = new LockCounter("Locker");
		/// <summary>
		/// Held while a multi-row check started by one checkbox click is still receiving ItemCheck
		/// events. listView1_ItemChecked waits until both counters are free before it re-sorts.
		/// </summary>
		private LockCounter m_listView1_MultiCheckLocker = new LockCounter("MultiCheckLocker");
		/// <summary>
		/// Indexes of selected rows whose check state still differs from the state the clicked box
		/// is moving to. Each ItemCheck removes its own index, and an empty set releases the
		/// multi-check lock.
		/// </summary>
		private HashSet<int> m_listView1_CheckingIndexes = new HashSet<int>();
		/// <summary>
		/// Guard against re-entry for MainList_ResizeColumns: that method changes a column width,
		/// which raises ColumnWidthChanged, which calls it again.
		/// </summary>
		private bool m_listView1_ColumnResizing;

		/// <summary>
		/// Counts the rows actually added by the current MainList_AddFiles call, with duplicates
		/// excluded. It is reset at the start of that call and used for its summary log line.
		/// </summary>
		private int m_mainList_AddedCount;
		/// <summary>
		/// Mouse state recorded in listView1_MouseDown and read by listView1_ItemCheck, to tell a
		/// single click on the checkbox glyph apart from other ways a check could change.
		/// </summary>
		private bool m_listView1_DoubleClicked;
		private bool m_listView1_LeftClicked;
		private bool m_listView1_CheckBoxClicked;

		/// <summary>
		/// True only while DoConvert runs, so that UpdateUIStatus shows the converting hint.
		/// </summary>
		private bool m_converting;

		/// <summary>
		/// AppOptions.mainForm is set first because the static log methods, which LockCounter also
		/// uses, reach the log box through it. InitializeComponent must run before DoLocalize,
		/// since localizing sets properties on the designer-created controls.
		/// </summary>
		public MainForm() {
			AppOptions.mainForm = this;
			AppFormat.Initialize();
			InitializeComponent();
			DoLocalize();
			InitForm();
			MainList_Init();
		}

		/// <summary>
		/// Applies fonts and translated texts to the main menu, the log and list context menus and
		/// the status bar. It runs at startup and again after a UI language switch; it only sets
		/// properties and adds nothing, so running it twice is harmless.
		/// </summary>
		private void DoLocalize() {
			AppFormat.Localize();

			this.Font = AppFormat.MainForm_Font;
			textLog.Font = AppFormat.Log_Font;
			textLog.BackColor = AppFormat.Log_BackColor;

			DoWordWrapLog();

			//MainMenu
			mainMenu.Font = AppFormat.MainMenu_Font;
			mainMenuItem_File.Text = Trns.Get("$MainMenu.File,&File");
			mainMenuItem_File_Open.Text = Trns.Get("$MainMenu.File.Open,&Open...");
			mainMenuItem_File_OpenFolder.Text = Trns.Get("$MainMenu.File.OpenFolder,Open &folder...");
			mainMenuItem_File_Convert.Text = Trns.Get("$MainMenu.File.Convert,Con&vert");
			mainMenuItem_File_Exit.Text = Trns.Get("$MainMenu.File.Exit,E&xit");
			mainMenuItem_Edit.Text = Trns.Get("$MainMenu.Edit,&Edit");
			mainMenuItem_Edit_DeleteRows.Text = Trns.Get("$MainMenu.Edit.DeleteRows,&Delete");
			mainMenuItem_Edit_DeleteDoneRows.Text = Trns.Get("$MainMenu.Edit.DeleteDoneRows,Delete Do&ne Rows");
			mainMenuItem_Edit_ClearFileList.Text = Trns.Get("$MainMenu.Edit.ClearFileList,Clear File &List");
			mainMenuItem_Edit_SelectAllRows.Text = Trns.Get("$MainMenu.Edit.SelectAllRows,Select &All Rows");
			mainMenuItem_Options.Text = Trns.Get("$MainMenu.Options,&Options");
			mainMenuItem_Options_UILang.Text = Trns.Get("$MainMenu.Options.UILanguage,&UI Language");
			mainMenuItem_Options_GroupingFileList.Text = Trns.Get("$MainMenu.Options.GroupingFileList,&Grouping the File List");
			mainMenuItem_Options_ShowLipExists.Text = Trns.Get("$MainMenu.Options.ShowLipExists,Indicates the &Lip file existence");
			mainMenuItem_Options_WordWrapLog.Text = Trns.Get("$MainMenu.Options.WordWrapLog,&Word wrap log");
			mainMenuItem_Options_ShowStackTrace.Text = Trns.Get("$MainMenu.Options.ShowStackTrace,(Debug) Show stack trace");
			mainMenuItem_Help.Text = Trns.Get("$MainMenu.Help,&Help");
			mainMenuItem_Help_xwmaEncode.Text = Trns.Get("$MainMenu.Help.xwmaEncodeHelp,Show xWMAEncode help");
			mainMenuItem_Help_lame.Text = Trns.Get("$MainMenu.Help.lameHelp,Show lame help");
			mainMenuItem_Help_ffmpeg.Text = Trns.Get("$MainMenu.Help.ffmpegHelp,Show ffmpeg help");
			mainMenuItem_Help_at3tool.Text = Trns.Get("$MainMenu.Help.at3toolHelp,Show PS3 at3tool help");
			mainMenuItem_Help_at9tool.Text = Trns.Get("$MainMenu.Help.at9toolHelp,Show PS4 at9tool help");
			mainMenuItem_Help_About.Text = Trns.Get("$MainMenu.Help.About,&About...");

			//LogMenu
			logMenu.Font = AppFormat.LogMenu_Font;
			logMenuItem_Copy.Text = Trns.Get("$LogMenu.Copy,&Copy");
			logMenuItem_ClearAll.Text = Trns.Get("$LogMenu.ClearAll,Clear &log");
			logMenuItem_WordWrap.Text = Trns.Get("$LogMenu.WordWrap,&Word wrap");

			//ListMenu
			listMenuItem_OpenFile.Text = Trns.Get("$MainListMenu.OpenFile,Open file");
			listMenuItem_OpenFolder.Text = Trns.Get("$MainListMenu.OpenFolder,Open folder");
			listMenuItem_OpenBsaFile.Text = Trns.Get("$MainListMenu.OpenBsaFile,Open bsa file");
			listMenuItem_OpenBsaFolder.Text = Trns.Get("$MainListMenu.OpenBsaFolder,Open bsa folder");
			listMenuItem_OpenOutputFile.Text = Trns.Get("$MainListMenu.OpenOutputFile,Open output file");
			listMenuItem_OpenOutputFolder.Text = Trns.Get("$MainListMenu.OpenOutputFolder,Open output folder");
			listMenuItem_DeleteRows.Text = Trns.Get("$MainListMenu.DeleteRows,Delete selected rows");
			listMenuItem_DeleteDoneRows.Text = Trns.Get("$MainListMenu.DeleteDoneRows,Delete converted rows");
			listMenuItem_ClearFileList.Text = Trns.Get("$MainListMenu.ClearFileList,Clear file list");
			listMenuItem_SelectAllRows.Text = Trns.Get("$MainListMenu.SelectAllRows,Select all rows");
			listMenuItem_ShowFileStatus.Text = Trns.Get("$MainListMenu.ShowFileStatus,Show file status...");
			
			//statusBar
			statusBar.Font = AppFormat.StatusBar_Font;
			statusBarItem_QueuedLabel.Text = Trns.Get("$StatusBar.Queued,Queued:");
			statusBarItem_DequeuedLabel.Text = Trns.Get("$StatusBar.Dequeued,Dequeued:");
			statusBarItem_SkippedLabel.Text = Trns.Get("$StatusBar.Skipped,Skipped:");
			statusBarItem_ErrorLabel.Text = Trns.Get("$StatusBar.Error,Error:");
			statusBarItem_DoneLabel.Text = Trns.Get("$StatusBar.Done,Done:");
			statusBarItem_TotalLabel.Text = Trns.Get("$StatusBar.Total,Total:");
			// Positions 1 to 3 of AppFormat.StatusColorList color the Skipped, Error and Done link
			// labels.
			statusBarItem_SkippedLabel.LinkColor = AppFormat.StatusColorList[1];
			statusBarItem_ErrorLabel.LinkColor = AppFormat.StatusColorList[2];
			statusBarItem_DoneLabel.LinkColor = AppFormat.StatusColorList[3];

			// One format string gives the tooltip for both the label and the count of each group;
			// with the English text the Error pair shows "Move to Error group when click here."
			string formatGroupToolTip = Trns.Get("$Msg.HintMoveToGroup,Move to {0} group when click here.");
			statusBarItem_QueuedLabel.ToolTipText = statusBarItem_Queued.ToolTipText =
				string.Format(formatGroupToolTip, Trns.Get("$GroupName.Queued,Queued"));
			statusBarItem_DequeuedLabel.ToolTipText = statusBarItem_Dequeued.ToolTipText =
				string.Format(formatGroupToolTip, Trns.Get("$GroupName.Dequeued,Dequeued"));
			statusBarItem_SkippedLabel.ToolTipText = statusBarItem_Skipped.ToolTipText =
				string.Format(formatGroupToolTip, Trns.Get("$GroupName.Skipped,Skipped"));
			statusBarItem_ErrorLabel.ToolTipText = statusBarItem_Error.ToolTipText =
				string.Format(formatGroupToolTip, Trns.Get("$GroupName.Error,Error"));
			statusBarItem_DoneLabel.ToolTipText = statusBarItem_Done.ToolTipText =
				string.Format(formatGroupToolTip, Trns.Get("$GroupName.Done,Done"));
			
		}

		/// <summary>
		/// Runs once, after localization. It sets double buffering, restores the saved window
		/// geometry, docks the option panel into the left pane, fills the language menu and creates
		/// the drag-and-drop timer.
		/// </summary>
		private void InitForm() {
			//Doublebuffering
			listView1.SetDoubleBuffering(true);
			this.SetDoubleBuffering(true);
			textLog.SetDoubleBuffering(true);
			splitContainer1.SetDoubleBuffering(true);
			splitContainer2.SetDoubleBuffering(true);
			splitContainer3.SetDoubleBuffering(true);

			textLog.LanguageOption = RichTextBoxLanguageOptions.UIFonts;		//日本語で確実な改行のために必要

			//画面の位置
			int maxPosX = Screen.GetBounds(this).Width - 100;
			int maxPosY = Screen.GetBounds(this).Height - 100;
			if(AppOptions.winRect.X > maxPosX) { AppOptions.winRect.X = maxPosX; }
			if(AppOptions.winRect.Y > maxPosY) { AppOptions.winRect.Y = maxPosY; }
			this.Bounds = AppOptions.winRect;
			this.WindowState = AppOptions.winState;

			splitContainer3.SplitterDistance = AppOptions.splitPos3;

			//Input/Output設定
			AppOptions.optionForm = new ConvOptionForm();
			splitContainer2.Panel1.Controls.Add(AppOptions.optionForm);
			AppOptions.optionForm.Dock = DockStyle.Fill;
			AppOptions.optionForm.Visible = true;

			splitContainer2.SplitterDistance = AppOptions.splitPos2;

			//tooltip
			m_bxToolTip = new BxToolTip(this.components);

			//Output FormatのHistoryからComboboxのitemsを登録
			AppOptions.optionForm.SetOutputFolderHistory(AppOptions.outputFolderHistory);

			//UI言語
			mainMenuItem_Options_UILang.Enabled = true;
			// Adds one submenu item per available language. Its Tag holds the language name, which
			// the click handler compares ignoring case, and the saved language gets the check
			// mark.
			foreach(string trnsLang in Trns.GetLanguageList()) {
				ToolStripMenuItem menuItem = new ToolStripMenuItem(trnsLang, null, mainMenuItem_Options_UILang_Submenu_Click);
				menuItem.Tag = trnsLang;
				if(AppOptions.uiLanguage.Equals(trnsLang, StringComparison.OrdinalIgnoreCase)) {
					menuItem.Checked = true;
				} else {
					menuItem.Checked = false;
				}
				mainMenuItem_Options_UILang.DropDown.Items.Add(menuItem);
			}
			// With no languages available, the menu stays visible but disabled.
			if(mainMenuItem_Options_UILang.DropDown.Items.Count == 0) {
				mainMenuItem_Options_UILang.Enabled = false;
			}

			//D&D
			m_dragDropTimer = new System.Windows.Forms.Timer();
			m_dragDropTimer.Enabled = false;
			m_dragDropTimer.Interval = 100;
			m_dragDropTimer.Tick += DragDropTimer_Event;
		}

		/// <summary>
		/// Accepts the drag if any dropped path is a folder, has an input-type extension, or is a
		/// bsa archive holding at least one entry with such an extension. The first match is
		/// enough, so the loop stops there. A bsa whose header cannot be read is silently treated
		/// as having no usable entries.
		/// </summary>
		private void MainForm_DragEnter(object sender, DragEventArgs e) {
			if(!e.Data.GetDataPresent(DataFormats.FileDrop)) {
				e.Effect = DragDropEffects.None;
				return;
			}

			//ファイルリストを取得
			bool hasAcceptableFile = false;
			List<string> droppedFiles = new List<string>((string[])e.Data.GetData(DataFormats.FileDrop, false));
			foreach(string droppedFile in droppedFiles) {
				if(Directory.Exists(droppedFile)) {
					hasAcceptableFile = true;
					break;
				}

				string ext = Path.GetExtension(droppedFile);
				if(AppOptions.inputType.ContainsAny(ext)) {
					hasAcceptableFile = true;
					break;
				}

				// Reading the bsa header while hovering lets an archive with nothing convertible
				// be refused before it is dropped, at the cost of opening each archive during the
				// drag.
				if(TesBsaReader.IsBsaExtension(droppedFile)) {
					try {
						TesBsaReader bsaReader = new TesBsaReader();
						bsaReader.LoadHeader(droppedFile);
						foreach(TesBsaFileInfo bsaFileInfo in bsaReader.GetFileInfoList("*.*")) {
							string fileExt = Path.GetExtension(bsaFileInfo.FileName);
							if(AppOptions.inputType.ContainsAny(fileExt)) {
								hasAcceptableFile = true;
								break;
							}
						}
					} catch(Exception) {
					}
				}
				// Leaves the outer loop after a match found inside an archive, since the inner
				// break only exits the loop over that archive's entries.
				if(hasAcceptableFile) {
					break;
				}
			}

			//有効かどうかを判別して、有効でない時はエフェクトを一切表示しないようにする。
			if(hasAcceptableFile) {
				UpdateUIStatus("$Msg.HintDropFiles,Dropped file will be added.", false);
				e.Effect = DragDropEffects.Copy;
			} else {
				UpdateUIStatus("$Msg.HintNoDropFiles,There is no additional files that can be.", false);
				e.Effect = DragDropEffects.None;
			}
		}
		private void MainForm_DragLeave(object sender, EventArgs e) {
			UpdateUIStatus();
		}

		private List<string> m_dragDropFiles;
		/// <summary>
		/// Only stores the paths and starts the timer. The hint set in DragEnter stays until the
		/// add finishes and UpdateUIStatus runs.
		/// </summary>
		private void MainForm_DragDrop(object sender, DragEventArgs e) {
			m_dragDropFiles = new List<string>((string[])e.Data.GetData(DataFormats.FileDrop, false));    //FileDropだからみんなstringにキャストしているッぽい
			m_dragDropTimer.Start();
		}

		/// <summary>
		/// Stops the timer first so it fires once per drop. It copies the list and clears
		/// m_dragDropFiles before processing, so the same drop cannot be processed twice.
		/// </summary>
		public void DragDropTimer_Event(object sender, EventArgs e) {
			m_dragDropTimer.Stop();
			if(m_dragDropFiles != null && m_dragDropFiles.Count > 0) {
				List<string> files = new List<string>(m_dragDropFiles);
				m_dragDropFiles = null;

				DoFileDrop(files.ToArray());		//引数は複数ファイル対応
			}
		}

		/// <summary>
		/// The drag-and-drop handlers are attached here rather than in the designer code, after the
		/// first status update.
		/// </summary>
		private void MainForm_Load(object sender, EventArgs e) {
			DisplayTitle();
			UpdateUIStatus();
			this.AllowDrop = true;
			this.DragEnter += MainForm_DragEnter;
			this.DragLeave += MainForm_DragLeave;
			this.DragDrop += MainForm_DragDrop;
		}

		/// <summary>
		/// called by windows.forms. After form displayed
		/// </summary>
		private void MainForm_Shown(object sender, EventArgs e) {
			// The environment check and any command-line files run after the window is shown,
			// under a wait cursor; DoEvents lets the collapsible group state paint first.
			using(BxWaitCursor wait = new BxWaitCursor(null)) {             //MainFormでないと、ダイアログとしての呼び出しの時にエラーになるような感じ。
				try {
					listView1.SetGroupCollapse(ListViewExtensions.GroupState.COLLAPSIBLE);
					Application.DoEvents();

					// DoCheckEnvironment sets the *Enabled flags that the help menu visibility
					// below reads, so it must run first.
					DoCheckEnvironment();
					//Menu

					// exe関連が無い場合はコマンドライン表示メニューも表示されないようにする
					mainMenuItem_Help_xwmaEncode.Visible = AppOptions.xwmaEncodeEnabled;
					mainMenuItem_Help_lame.Visible = AppOptions.lameEnabled;
					mainMenuItem_Help_ffmpeg.Visible = AppOptions.ffmpegEnabled;
					mainMenuItem_Help_at3tool.Visible = AppOptions.at3toolEnabled;
					mainMenuItem_Help_at9tool.Visible = AppOptions.at9toolEnabled;
					// The separator before About shows only when at least one tool submenu is
					// shown.
					mainMenuItem_Help_Separator1.Visible =
						AppOptions.xwmaEncodeEnabled ||
						AppOptions.lameEnabled ||
						AppOptions.ffmpegEnabled ||
						AppOptions.at3toolEnabled ||
						AppOptions.at9toolEnabled;

					LogInfoWrite(Trns.Get("$Msg.Initialized,Initialized.") + "\n");

					// 引数にファイル指定がされていたら追加する
					string[] cmdLineArgs = Environment.GetCommandLineArgs();
					// Index 0 is the program itself. Skip(1) together with Take(Length - 1) passes
					// every remaining argument, so three arguments give two paths, and these
					// follow the same path as dropped files.
					if(cmdLineArgs.Length > 1){ // arg0=this app file
						MainList_AddFiles(cmdLineArgs.Skip(1).Take(cmdLineArgs.Length - 1).ToList());
					}

				} catch(Exception ex) {
					LogErrExpWrite(ex);
					LogInfoWrite(Trns.Get("$Msg.InitializeFailed2,Initialize failed.") + "\n");
				}
			}
		}
		/// <summary>
		/// Settings are saved while the form is closing, when the controls and the option panel
		/// still exist.
		/// </summary>
		private void MainForm_FormClosing(object sender, FormClosingEventArgs e) {
			SaveINI();
		}

		/// <summary>
		/// The drag timer was created in code rather than through components, so it has to be
		/// disposed here.
		/// </summary>
		private void MainForm_FormClosed(object sender, FormClosedEventArgs e) {
			if(m_bxToolTip != null) {
				m_bxToolTip.Dispose();
			}

			if(m_dragDropTimer != null) {
				m_dragDropTimer.Dispose();
			}
		}

		private void MainForm_Resize(object sender, EventArgs e) {
			// Resizing the form or moving the left splitter changes the list width, so the first
			// column is fitted again.
			MainList_ResizeColumns();
		}

		private void splitContainer2_SplitterMoved(object sender, SplitterEventArgs e) {
			MainList_ResizeColumns();
		}

		private void splitContainer3_SplitterMoved(object sender, SplitterEventArgs e) {
		}

		/// <summary>
		/// This handler is wired to the Click event of both the label and its count, so a single
		/// click moves to the first row of the group.
		/// </summary>
		private void statusBarItem_QueuedLabel_DoubleClick(object sender, EventArgs e) {
			MainList_ScrollToGroup(ResultGroup.Queued);
			listView1.Focus();
		}

		private void statusBarItem_DequeuedLabel_DoubleClick(object sender, EventArgs e) {
			MainList_ScrollToGroup(ResultGroup.Dequeued);
			listView1.Focus();
		}

		private void statusBarItem_SkippedLabel_DoubleClick(object sender, EventArgs e) {
			MainList_ScrollToGroup(ResultGroup.Skipped);
			listView1.Focus();
		}

		private void statusBarItem_ErrorLabel_DoubleClick(object sender, EventArgs e) {
			MainList_ScrollToGroup(ResultGroup.Error);
			listView1.Focus();
		}

		private void statusBarItem_DoneLabel_DoubleClick(object sender, EventArgs e) {
			MainList_ScrollToGroup(ResultGroup.Done);
			listView1.Focus();
		}

		private void mainMenuItem_File_DropDownOpening(object sender, EventArgs e) {
			// Convert is enabled only when the option panel reports that a conversion can run.
			mainMenuItem_File_Convert.Enabled = AppOptions.optionForm.CanConvert();
		}
		private void mainMenuItem_File_Open_Click(object sender, EventArgs e) {
			DoOpenFile();
			listView1.Focus();
		}
		private void mainMenuItem_File_OpenFolder_Click(object sender, EventArgs e) {
			DoOpenFolder();
			listView1.Focus();
		}
		private void mainMenuItem_File_Convert_Click(object sender, EventArgs e) {
			DoConvert();
			listView1.Focus();
		}
		private void mainMenuItem_File_Exit_Click(object sender, EventArgs e) {
			this.Close();
		}

		private void mainMenuItem_Edit_DropDownOpening(object sender, EventArgs e) {
			mainMenuItem_Edit_DeleteRows.Enabled = listView1.SelectedItems.Count > 0;
			mainMenuItem_Edit_DeleteDoneRows.Enabled = listView1.Groups[ResultGroup.Done].Items.Count > 0;
			mainMenuItem_Edit_ClearFileList.Enabled = listView1.Items.Count > 0;
			mainMenuItem_Edit_SelectAllRows.Enabled = listView1.Items.Count > 0;
		}
		private void mainMenuItem_Edit_DeleteRows_Click(object sender, EventArgs e) {
			MainList_DeleteRows();
			listView1.Focus();
		}
		private void mainMenuItem_Edit_DeleteDoneRows_Click(object sender, EventArgs e) {
			MainList_DeleteDoneRows();
			listView1.Focus();
		}
		private void mainMenuItem_Edit_ClearFileList_Click(object sender, EventArgs e) {
			MainList_Clear();
			listView1.Focus();
		}
		private void mainMenuItem_Edit_SelectAllRows_Click(object sender, EventArgs e) {
			MainList_SelectAllRows();
			listView1.Focus();
		}

		private void mainMenuItem_Options_DropDownOpening(object sender, EventArgs e) {
			mainMenuItem_Options_GroupingFileList.Checked = AppOptions.groupingFileList;
			mainMenuItem_Options_ShowLipExists.Checked = AppOptions.showLipExists;
			mainMenuItem_Options_WordWrapLog.Checked = AppOptions.wordWrapLog;
			mainMenuItem_Options_ShowStackTrace.Checked = AppOptions.debugStackTrace;
		}

		/// <summary>
		/// Switching the language clears the file list after a confirmation, reloads the
		/// translations, rebuilds the option panel and renames the list headers in place. Clicking
		/// the language already in use, or cancelling the prompt, changes nothing.
		/// </summary>
		private void mainMenuItem_Options_UILang_Submenu_Click(object sender, EventArgs e) {
			//クリック時
			using(BxWaitCursor wait = new BxWaitCursor(null)) {
				try {
					string curUiLang = (string) ((ToolStripMenuItem) sender).Tag;
					if(AppOptions.uiLanguage.Equals(curUiLang, StringComparison.OrdinalIgnoreCase)) {
						//既に選択中なら何もしない
						return;
					}
					if(DialogResult.OK != BxMessageBox.Show(this, Trns.Get("$Msg.ConfirmChangeLanguage,Are you sure you want to change UI language? File list will be cleared."),
																  Trns.Get("$MsgBox.Confirm,Confirm"),
																  MessageBoxButtons.OKCancel,
																  MessageBoxIcon.Asterisk,
																  MessageBoxDefaultButton.Button2)) {
						return;
					}
					AppOptions.uiLanguage = curUiLang;

					//チェック切り替え
					foreach(ToolStripMenuItem menuItem in mainMenuItem_Options_UILang.DropDown.Items) {
						if(AppOptions.uiLanguage.Equals((string) menuItem.Tag, StringComparison.OrdinalIgnoreCase)) {
							menuItem.Checked = true;
						} else {
							menuItem.Checked = false;
						}
					}

					//UI言語再初期化
					MainList_Clear(false);
					MainList_SaveStatus();
					// Translations are reloaded before DoLocalize applies the texts again. The
					// audio config is saved from the old panel before that panel is disposed, and
					// loaded again before the new panel is built.
					Trns.Initialize(curUiLang);
					DoLocalize();
					AppOptions.SaveAudioConfig();
					// The new options panel starts with an empty output folder history, so it is
					// handed the old one's.
					AppOptions.outputFolderHistory = AppOptions.optionForm.GetOutputFolderHistory();

					// The old panel is closed, disposed and replaced by a fresh ConvOptionForm,
					// which is then given the saved output folder history.
					AppOptions.optionForm.Close();
					AppOptions.optionForm.Dispose();
					AppOptions.LoadAudioConfig();
					AppOptions.optionForm = new ConvOptionForm();
					splitContainer2.Panel1.Controls.Add(AppOptions.optionForm);
					AppOptions.optionForm.SetOutputFolderHistory(AppOptions.outputFolderHistory);
					AppOptions.optionForm.Visible = true;

					// Columns and group headers are renamed without rebuilding the list, so no
					// rows are lost beyond the clear above.
					MainList_ReInit();
					DisplayTitle();
					UpdateUIStatus();
				} catch(Exception ex) {
					LogErrExpWrite(ex);
				}
			}
		}

		private void mainMenuItem_Options_GroupingFileList_Click(object sender, EventArgs e) {
			// The option is toggled from its own stored value, not from the menu check, and the
			// list is then regrouped and re-sorted.
			AppOptions.groupingFileList = !AppOptions.groupingFileList;
			MainList_ChangeGrouping();
			listView1.Focus();
		}

		private void mainMenuItem_Options_ShowLipExists_Click(object sender, EventArgs e) {
			// CheckOnClick has already flipped the check mark when Click fires, so the option
			// copies the new state.
			AppOptions.showLipExists = mainMenuItem_Options_ShowLipExists.Checked;
		}
		private void mainMenuItem_Options_WordWrapLog_Click(object sender, EventArgs e) {
			AppOptions.wordWrapLog = mainMenuItem_Options_WordWrapLog.Checked;
			DoWordWrapLog();
		}
		private void mainMenuItem_Options_ShowStackTrace_Click(object sender, EventArgs e) {
			AppOptions.debugStackTrace = mainMenuItem_Options_ShowStackTrace.Checked;
		}

		private void mainMenuItem_Help_DropDownOpened(object sender, EventArgs e) {
		}
		/// <summary>
		/// Each help item's Tag is "exe|arguments". The first click runs the tool from the program
		/// folder, saves its output as a text file in the temp folder and opens it; later clicks
		/// open the saved file. A Tag without exactly one '|' does nothing, while
		/// "PS3_at3tool.exe|" splits into two parts and runs the tool with no arguments.
		/// </summary>
		private void mainMenuItem_Help_ExternalCommandHelp_Click(object sender, EventArgs e) {
			try {
				string tag = ((ToolStripMenuItem) sender).Tag as string;
				string text = ((ToolStripMenuItem) sender).Text;
				if(string.IsNullOrEmpty(tag)) {
					return;
				}
				if(!m_commandHelpFiles.ContainsKey(tag)) {
					//初回呼び出し時・呼び出し結果をファイルに保存、こっち優先
					string[] param = tag.Split('|');
					if(param.Length != 2) {
						return;
					}
					string commandExe = param[0];
					string commandArgs = param[1];

					BxCmdLauncher cmd = new BxCmdLauncher();
					int retVal = cmd.LaunchWait(commandExe, commandArgs, AppOptions.exeFolder);

					string output = "";
					// A non-zero exit code is taken to mean the help text went to stderr, so both
					// streams are joined; with exit code 0 only stdout is kept.
					if(retVal == 0) {
						output = BxCmdLauncher.ReformOutputText(cmd.StdoutText);
					} else {
						//stderrの中にヘルプテキストがある。
						output = BxCmdLauncher.ReformOutputText(cmd.StdoutText + cmd.StderrText);
					}

					// The file name joins the exe name and the menu text, so the ffmpeg Codecs
					// item writes "ffmpeg - Codecs.txt".
					string filePath = Path.Combine(AppOptions.TempFiles.GetTempFolder(), Path.GetFileNameWithoutExtension(commandExe) + " - " + text + ".txt");
					File.WriteAllText(filePath, output + "\r\n");               // last "\r\n" to avoid notepad's bug

					m_commandHelpFiles.Add(tag, filePath);
				}
				//2回目以降はファイルを読み込むようにして高速化
				if(m_commandHelpFiles.ContainsKey(tag)) {
					// Process.Start on a .txt path opens it in the viewer the shell associates
					// with that file type.
					Process.Start(m_commandHelpFiles[tag]);
				}
			} catch(Exception ex) {
				LogErrExpWrite(ex);
			}
		}

		/// <summary>
		/// Before showing the dialog it puts the list back in its idle state: lock count zero,
		/// checking set and click flags cleared, sorter attached, any pending update ended and the
		/// rows re-sorted.
		/// </summary>
		private void mainMenuItem_Help_About_Click(object sender, EventArgs e) {
			m_listView1_Locker.ResetLock();
			listView1.ListViewItemSorter = m_listViewSorter;
			m_listView1_CheckingIndexes.Clear();
			m_listView1_DoubleClicked = false;
			m_listView1_LeftClicked = false;
			m_listView1_CheckBoxClicked = false;

			//ここのeventの途中でEndUpdateしないとちゃんと表示しない場合がある
			listView1.EndUpdate();
			listView1.ListViewItemSorter = m_listViewSorter;

			MainList_Sort();

			UpdateUIStatus();

			using(AboutForm frm = new AboutForm()) {
				frm.ShowDialog(this);
			}
		}

		private void logMenu_Opening(object sender, CancelEventArgs e) {
			// Copy and Clear are enabled only when text is selected or the log holds any text.
			logMenuItem_Copy.Enabled = textLog.SelectionLength > 0;
			logMenuItem_ClearAll.Enabled = textLog.TextLength > 0;
			logMenuItem_WordWrap.Checked = AppOptions.wordWrapLog;
		}
		private void logMenuItem_Copy_Click(object sender, EventArgs e) {
			if(textLog.SelectionLength > 0) {
				textLog.Copy();
			}
		}
		private void logMenuItem_ClearAll_Click(object sender, EventArgs e) {
			if(textLog.TextLength > 0) {
				LogClear();
			}
		}
		private void logMenuItem_WordWrap_Click(object sender, EventArgs e) {
			// CheckOnClick has already toggled the check mark when this handler runs.
			AppOptions.wordWrapLog = logMenuItem_WordWrap.Checked;
			DoWordWrapLog();
		}

		private void listMenu_Opening(object sender, CancelEventArgs e) {
		}
		private void listMenuItem_OpenFile_Click(object sender, EventArgs e) {
			// The list menu items act on the focused row, which listView1_MouseClick sets before
			// it shows the menu; when the menu opens on empty space these row items are hidden.
			if(listView1.FocusedItem != null && listView1.FocusedItem.Tag != null) {
				ResultItem resultItem = (ResultItem) listView1.FocusedItem.Tag;
				MainList_OpenFile(resultItem);
			}
		}
		private void listMenuItem_OpenFolder_Click(object sender, EventArgs e) {
			if(listView1.FocusedItem != null && listView1.FocusedItem.Tag != null) {
				ResultItem resultItem = (ResultItem) listView1.FocusedItem.Tag;
				MainList_OpenFolder(resultItem);
			}
		}
		private void listMenuItem_OpenBsaFile_Click(object sender, EventArgs e) {
			if(listView1.FocusedItem != null && listView1.FocusedItem.Tag != null) {
				ResultItem resultItem = (ResultItem) listView1.FocusedItem.Tag;
				MainList_OpenBsaFile(resultItem);
			}
		}
		private void listMenuItem_OpenBsaFolder_Click(object sender, EventArgs e) {
			if(listView1.FocusedItem != null && listView1.FocusedItem.Tag != null) {
				ResultItem resultItem = (ResultItem) listView1.FocusedItem.Tag;
				// Uses MainList_OpenFolder, which for an archived row opens the folder that
				// contains the bsa file.
				MainList_OpenFolder(resultItem);
			}
		}
		private void listMenuItem_OpenOutputFile_Click(object sender, EventArgs e) {
			if(listView1.FocusedItem != null && listView1.FocusedItem.Tag != null) {
				ResultItem resultItem = (ResultItem) listView1.FocusedItem.Tag;
				MainList_OpenOutputFile(resultItem);
			}
		}
		private void listMenuItem_OpenOutputFolder_Click(object sender, EventArgs e) {
			if(listView1.FocusedItem != null && listView1.FocusedItem.Tag != null) {
				ResultItem resultItem = (ResultItem) listView1.FocusedItem.Tag;
				MainList_OpenOutputFolder(resultItem);
			}
		}
		private void listMenuItem_DeleteRows_Click(object sender, EventArgs e) {
			MainList_DeleteRows();
			listView1.Focus();
		}
		private void listMenuItem_DeleteDoneRows_Click(object sender, EventArgs e) {
			MainList_DeleteDoneRows();
			listView1.Focus();
		}
		private void listMenuItem_ClearFileList_Click(object sender, EventArgs e) {
			MainList_Clear();
			listView1.Focus();
		}
		private void listMenuItem_SelectAllRows_Click(object sender, EventArgs e) {
			MainList_SelectAllRows();
			listView1.Focus();
		}
		private void listMenuItem_ShowFileStatus_Click(object sender, EventArgs e) {
			if(listView1.FocusedItem != null && listView1.FocusedItem.Tag != null) {
				ResultItem resultItem = (ResultItem) listView1.FocusedItem.Tag;
				MainList_ShowFileInfo(resultItem);
			}
		}

		/// <summary>
		/// Copies the window state, splitter positions and output folder history into AppOptions,
		/// then saves. A save failure is shown in a message box and not thrown, so closing still
		/// continues.
		/// </summary>
		private void SaveINI() {
			AppOptions.winState = this.WindowState;
			AppOptions.splitPos2 = splitContainer2.SplitterDistance;
			AppOptions.splitPos3 = splitContainer3.SplitterDistance;

			// When the window is maximized or minimized, RestoreBounds gives the normal-state
			// rectangle, so the next start restores a usable size.
			if(this.WindowState != FormWindowState.Normal) {
				AppOptions.winRect = this.RestoreBounds;
			} else {
				AppOptions.winRect = this.Bounds;
			}

			AppOptions.outputFolderHistory = AppOptions.optionForm.GetOutputFolderHistory();

			try {
				MainList_SaveStatus();
				AppOptions.Save();
			} catch(Exception ex) {
				BxMessageBox.Show(this, Trns.Get("$Msg.IniFileSaveError,INI file could not saved.") + "\r\n" + ex.Message, Trns.Get("$MsgBox.Error,Error"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		private void DoWordWrapLog() {
			// Applies the wrap option, sets the tab stops again and scrolls to the end, so the
			// newest log line stays in view after the text re-wraps.
			textLog.WordWrap = AppOptions.wordWrapLog;
			textLog.SetTabStops(new int[] { 2, 2, 2 });
			textLog.Select(textLog.Text.Length, 0);
			textLog.ScrollToCaret();
		}

		private void DisplayTitle() {
			string title = AppConst.AppFullName + " " + AppConst.AppVersion;

			this.Text = title;
		}

		private void SetHintMessage(string trnsMsg) {
			// trnsMsg is a translation key. Each '&' is doubled because ToolStrip labels treat a
			// single '&' as a mnemonic marker. An empty key clears both text and icon.
			if(trnsMsg.Length > 0) {
				statusBarItem_Message.Text = Trns.Get(trnsMsg).Replace("&", "&&");
				statusBarItem_Message.Image = AppFormat.ToolBmp_Info;
			} else {
				statusBarItem_Message.Text = "";
				statusBarItem_Message.Image = null;
			}
		}

		/// <summary>
		/// 画面を更新する。trnsMsgでステータスに表示する。空白でデフォルトメッセージ。
		/// </summary>
		private void UpdateUIStatus(string trnsMsg = "", bool redraw = false) {
			//変換操作の制御
			statusBarItem_Total.Text  = listView1.Items.Count.ToString("#,0");
			statusBarItem_Queued.Text = listView1.CheckedItems.Count.ToString("#,0");
			statusBarItem_Dequeued.Text = listView1.Groups[ResultGroup.Dequeued].Items.Count.ToString("#,0");
			statusBarItem_Skipped.Text = listView1.Groups[ResultGroup.Skipped].Items.Count.ToString("#,0");
			statusBarItem_Error.Text = listView1.Groups[ResultGroup.Error].Items.Count.ToString("#,0");
			statusBarItem_Done.Text = listView1.Groups[ResultGroup.Done].Items.Count.ToString("#,0");

			AppOptions.optionForm.UpdateUIStatus();

			// Picks the hint in this order, first match wins: an explicit key, then converting,
			// then an empty list, then nothing checked, then ready to convert. For example, with
			// 10 rows and none checked, no key and no conversion running, the check-files hint is
			// shown.
			if(trnsMsg.Length > 0) {
				SetHintMessage(trnsMsg);
			} else if(m_converting) {
				SetHintMessage("$Msg.HintConverting,Converting...");
			} else if(listView1.Items.Count == 0) {
				SetHintMessage("$Msg.HintSelectInputFormat,Select input format and add files by D&D or file-open menu.");
			} else if(listView1.CheckedItems.Count == 0) {
				SetHintMessage("$Msg.HintSelectFiles,Check the conversion files. If you want to change input format, clear file list.");
			} else {
				SetHintMessage("$Msg.HintSelectOutputFormat,Select output format and press \"convert\" button. If you want to change input format, clear file list.");
			}

			if(redraw) {
				// Forces the status bar to repaint at once; this is used before long work on the
				// UI thread, such as adding files.
				statusBar.Refresh();
			}
		}

		public int MainList_GetStatus(out int queuedCount) {
			// Returns the total row count and reports the checked row count through queuedCount.
			queuedCount = listView1.CheckedItems.Count;
			return listView1.Items.Count;
		}

		//最後に表示したステータスのリセット
		private void DoClearResult() {
			UpdateUIStatus();
			DisplayTitle();
		}

		//D&DしたFileの取得
		private void DoFileDrop(string[] files) {
			MainList_AddFiles(new List<string>(files));
		}

		private void DoOpenFile() {
			string filter = "";
			// Builds a two-entry filter, first the input type's extensions and then bsa archives,
			// as "text (patterns)|patterns" pairs joined by '|'. The first entry's text is the
			// type's display name when one is set, otherwise its extension list followed by the
			// translated word for files.
			if(AppOptions.inputType.IsDispNameSet) {
				filter = AppOptions.inputType.DispName + " (" + AppOptions.inputType.ToExtsString(";", "*") + ")" + "|" + AppOptions.inputType.ToExtsString(";", "*");
			} else {
				filter = AppOptions.inputType.ToExtsString("/") + " " + Trns.Get("$Msg.Files,files") + " (" + AppOptions.inputType.ToExtsString(";", "*") + ")" + "|" + AppOptions.inputType.ToExtsString(";", "*");
			}
			filter = filter + "|" + Trns.Get("$MainForm.OpenDialogFilter,bsa files (*.bsa)|*.bsa");

			OpenFileDialog dialog = new OpenFileDialog();
			dialog.FileName = "";
			dialog.InitialDirectory = AppOptions.lastOpenFileFolder;
			dialog.Filter = filter;
			dialog.FilterIndex = 0;
			dialog.Multiselect = true;
			dialog.Title = Trns.Get("$MainForm.OpenDialogTitle,Open audio files");
			dialog.RestoreDirectory = true;

			if(dialog.ShowDialog() == DialogResult.OK) {
				// The last folder is taken from the first selected file, and all selected files go
				// through the same add path as dropped files.
				AppOptions.lastOpenFileFolder = Path.GetDirectoryName(dialog.FileName);
				MainList_AddFiles(new List<string>(dialog.FileNames));
			}
		}

		private void DoOpenFolder() {
			FolderBrowserDialog folderDlg = new FolderBrowserDialog();

			folderDlg.Description = Trns.Get("$MainForm.OpenFolderDialogDescription,Select the folder where the sound file is located. The file of the subfolder is also be added.");
			folderDlg.RootFolder = Environment.SpecialFolder.MyComputer;
			folderDlg.SelectedPath = AppOptions.lastOpenFolderFolder;
			folderDlg.ShowNewFolderButton = false;
			if(folderDlg.ShowDialog(this) == DialogResult.OK) {
				AppOptions.lastOpenFolderFolder = folderDlg.SelectedPath;
				// The chosen folder is passed as a single path; MainList_AddFiles then adds the
				// matching files from it and from every subfolder.
				MainList_AddFiles(new List<string>() { folderDlg.SelectedPath });
			}
		}

		//環境チェック
		private void DoCheckEnvironment() {
			// Finds which external encoders are usable from the module configs, logs each one
			// found once together with its version text, and sets the AppOptions *Enabled flags.
			// It also logs the temp folder and processor count, raises the thread pool minimum and
			// warns about missing tools. An exception is logged, and any flags already set keep
			// their values.
			try {
				//xWMAEncode.exeの有無チェック
				Dictionary<string, bool> checkExes = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
				checkExes.Add(AppConst.xwmaEncodeExe, false);
				checkExes.Add(AppConst.lameExe, false);
				checkExes.Add(AppConst.ffmpegExe, false);

				foreach(AudConvModuleConfig moduleConfig in AppOptions.convConfig.ModuleConfigs.Values) {
					// A module counts only when it is not built in, names one of the tracked exes,
					// and that exe has not been reported yet, so several modules that share one
					// exe log it only once.
					if(!moduleConfig.BuiltIn && checkExes.ContainsKey(moduleConfig.CmdName) && !checkExes[moduleConfig.CmdName] ) {
						checkExes[moduleConfig.CmdName] = true;

						LogInfoFormat(Trns.Get("$Msg.ExeAvairable,{0} found. {0} related features are available.") + "\n", moduleConfig.CmdName);
						if(moduleConfig.VersionText.Length > 0) {
							// Every line of a multi-line version text is indented by a tab.
							LogWrite("\t" + moduleConfig.VersionText.Replace("\r\n", "\r\n\t") + "\n\n");
						}
					}
				}

				AppOptions.xwmaEncodeEnabled = checkExes[AppConst.xwmaEncodeExe];
				AppOptions.lameEnabled = checkExes[AppConst.lameExe];
				AppOptions.ffmpegEnabled = checkExes[AppConst.ffmpegExe];
				// Only the three exes added above are keys, so the ContainsKey guard keeps these
				// lookups from throwing.
				AppOptions.at3toolEnabled = checkExes.ContainsKey(AppConst.at3toolExe) ? checkExes[AppConst.at3toolExe] : false;
				AppOptions.at9toolEnabled = checkExes.ContainsKey(AppConst.at9toolExe) ? checkExes[AppConst.at9toolExe] : false;

				LogFormat(Trns.GetFormat("$Msg.TempFolderIs,Temporary folder : {0}", AppOptions.tempFolder) + "\n");
				LogFormat(Trns.GetFormat("$Msg.ProcessorCountIs,Number of processors : {0}", Environment.ProcessorCount) + "\n");

				//ThreadPool
				ThreadPool.GetMinThreads(out int minWorker, out int minIOC);
				ThreadPool.GetMaxThreads(out int maxWorker, out int maxIOC);
				LogDebugFormat("Current ThreadPool: minWorkerThread={0}, minCompletionPortThread={1}, maxWorkerThread={2}, maxCompletionPortThread={3}\n", minWorker, minIOC, maxWorker, maxIOC);
				// Raising the pool's minimum worker count to maxThreads lets that many conversion
				// tasks start at once, without waiting for the pool to grow. This code only ever
				// raises the minimum.
				if(minWorker < AppOptions.maxThreads) {
					ThreadPool.SetMinThreads(AppOptions.maxThreads, minIOC);
					LogDebugFormat("ThreadPool.minWorkerThread changed {0} => {1}\n", minWorker, AppOptions.maxThreads);
				}

				string notFoundExes = "";
				// This runs after the enabled flags are set, so it only affects the warning: when
				// ffmpeg is present, lame is not listed as missing, while lameEnabled keeps the
				// value actually found.
				if(checkExes[AppConst.ffmpegExe]) {
					checkExes[AppConst.lameExe] = true;
				}
				// Missing names are joined with '/', so two missing tools A and B are reported as
				// "A/B".
				foreach(string name in checkExes.Keys.Where(item => !checkExes[item])) {
					if(notFoundExes.Length > 0) {
						notFoundExes += "/";
					}
					notFoundExes += name;
				}
				if(notFoundExes.Length > 0) {
					LogWarnFormat(Trns.GetFormat("$Msg.ExeNotFound,If you install {0} to Yakitori Audio Converter's folder, more sound file formats will be available.",notFoundExes) + "\n");
				}

			} catch(Exception ex) {
				LogErrExpWrite(ex);
			}
		}

		/// <summary>
		/// 変換の実行
		/// </summary>
		public void DoConvert() {
			// Returns at once when the list is empty or nothing is checked. m_converting drives
			// the hint during ConvStart and is cleared in finally, which also records the output
			// folder in the history and refreshes the counts whatever the result.
			if(listView1.Items.Count == 0 || listView1.CheckedIndices.Count == 0) {
				return;
			}

			using(BxWaitCursor wait = new BxWaitCursor(null)) {
				try {
					m_converting = true;
					UpdateUIStatus();
					ConvStart();
				} catch(Exception ex) {
					LogErrExpWrite(ex);
				} finally {
					m_converting = false;

					AppOptions.optionForm.AddOutputFolderHistory();

					UpdateUIStatus();
					listView1.Focus();
				}
			}
		}

		/// <summary>
		/// Resolves the route for the selected input and output types, resets and collects the
		/// checked rows, starts ConvertMainTask on a pool task, and then blocks in the modal
		/// progress form. The main window is disabled for the run. Afterwards every collected row
		/// is refreshed from its ResultItem, and the number of Done rows and the elapsed seconds
		/// are logged.
		/// </summary>
		public void ConvStart() {
			if(listView1.Items.Count == 0 || listView1.CheckedIndices.Count == 0 || AppOptions.convConfig == null) {
				return;
			}

			AudConvRouteConfig routeConfig = AppOptions.convConfig.GetRouteByTypes(AppOptions.inputType, AppOptions.outputType);
			List<ResultItem> checkedItems = new List<ResultItem>();
			Stopwatch stopwatch = new Stopwatch();
			stopwatch.Start();
			try {
				this.Enabled = false;
				// A new source is made for each run, so a cancel from an earlier run does not
				// carry over; the main task is started with its token.
				m_cancelTokenSource = new CancellationTokenSource();
				CancellationToken cancelToken = m_cancelTokenSource.Token;

				ProgressForm progForm = new ProgressForm();
				progForm.InitProgress(listView1.CheckedItems.Count);

				// The worker gets a plain list built here on the UI thread, so it never reads
				// listView1 itself.
				foreach(ListViewItem lvItem in listView1.CheckedItems) {
					ResultItem resultItem = (ResultItem) lvItem.Tag;
					resultItem.ResetResult();
					checkedItems.Add(resultItem);
				}

				Task mainTask = Task.Factory.StartNew(() => {
					ConvertMainTask(progForm, checkedItems, routeConfig);
				}, cancelToken);

				// ShowDialog returns when the progress form closes. The loop then waits for the
				// main task in 100 ms steps and pumps messages, so log writes that workers send
				// through Invoke can still run.
				progForm.ShowDialog(this);
				while(!mainTask.IsCanceled && !mainTask.IsCompleted && !mainTask.IsFaulted) {
					mainTask.Wait(100);
					Application.DoEvents();
				}

				// A cancel reported by the form is logged here; a cancellation that escapes as an
				// exception is logged by the catch clauses below instead.
				if(progForm.Canceled) {
					LogWarnWrite(Trns.Get("$Msg.ConvertCanceled,Canceled.") + "\n");
				}
				progForm.Dispose();
			} catch(OperationCanceledException) {
				LogWarnWrite(Trns.Get("$Msg.ConvertCanceled,Canceled.") + "\n");
			} catch(AggregateException ex) {
				foreach(Exception innerEx in ex.InnerExceptions) {
					if(!(innerEx is TaskCanceledException)) {
						LogErrExpWrite(innerEx);
					} else {
						LogWarnWrite(Trns.Get("$Msg.ConvertCanceled,Canceled.") + "\n");
					}
				}
			} catch(Exception ex) {
				LogErrExpWrite(ex);
			} finally {
				// Rows are updated under the list lock so the Checked writes pass through
				// listView1_ItemCheck untouched; without the lock that handler would undo them.
				// Rows of canceled files keep the state that ResetResult gave them.
				int doneCount = 0;
				try {
					listView1.BeginUpdate();
					m_listView1_Locker.BeginLock();
					foreach(ResultItem resultItem in checkedItems) {
						resultItem.ViewItem.Checked = resultItem.Checked;
						resultItem.ViewItem.SubItems[ColumnConst.Status].Text = resultItem.DisplayStatus;
						resultItem.ViewItem.SubItems[ColumnConst.Status].ForeColor = resultItem.StatusColor;
						resultItem.ViewItem.ToolTipText = resultItem.LogMsg;
						resultItem.ViewItem.Group = listView1.Groups[resultItem.Group];
						if(resultItem.Status == ResultStatus.Done) {
							doneCount++;
						}
					}
				} finally {
					listView1.EndUpdate();
					m_listView1_Locker.EndLock();
				}

				// doneCount includes only rows that reached Done; for example, 8 checked rows with
				// 2 skipped and 1 error log 5.
				LogInfoWrite(Trns.GetFormat("$Msg.ConvertedFiles,Converted {0} files. - {1:F2} sec.", doneCount, stopwatch.Elapsed.TotalSeconds) + "\n");
				// Re-enabled in finally, so the window is usable again whatever the outcome of the
				// run.
				this.Enabled = true;
			}
		}

		/// <summary>
		/// Runs on a pool thread. slots holds at most maxThreads tasks; for each item it takes the
		/// first empty slot, or when all are busy it waits for any one to finish and reuses that
		/// slot. The task kept in a slot is the continuation that clears that progress slot after
		/// ConvertFileTask, so a slot frees only after its progress mark is cleared. Once
		/// scheduling ends it waits on every slot and ends the progress form, marked failed only
		/// when an unexpected exception escaped.
		/// </summary>
		private void ConvertMainTask(ProgressForm progForm, List<ResultItem> checkedList, AudConvRouteConfig routeConfig) {
			Task[] slots = new Task[AppOptions.maxThreads];
			bool failed = false;
			CancellationToken cancelToken = m_cancelTokenSource.Token;

			try {
				Stopwatch stopwatch = new Stopwatch();
				stopwatch.Start();

				foreach(ResultItem resultItem in checkedList) {
					try {
						cancelToken.ThrowIfCancellationRequested();

						string displayName = resultItem.DisplayName;
						progForm.FileProgress(displayName);

						//空いているスロットを探す
						int slotIndex = -1;
						// With maxThreads 4 and all four slots busy, WaitAny returns the index of
						// the first one to finish, say 2; slot 2 is emptied and the next pass of
						// the loop finds it free.
						while(slotIndex < 0) {
							if(cancelToken.IsCancellationRequested) {
								break;
							}
							for(int i = 0; i < slots.Length; i++) {
								if(slots[i] == null) {
									slotIndex = i;
									break;
								}
							}
							if(slotIndex < 0) {
								// When cancellation is requested, WaitAny with the token throws
								// OperationCanceledException; the inner catch rethrows it, which
								// ends scheduling.
								slotIndex = Task.WaitAny(slots, cancelToken);
								slots[slotIndex] = null;
							}
						}
						if(cancelToken.IsCancellationRequested) {
							break;
						}

						// Marks the slot busy before scheduling, so a continuation that runs at
						// once cannot be followed by this mark.
						progForm.TaskProgress(slotIndex, true);
						// slotIndex and resultItem are declared inside the loop body, so each
						// lambda captures its own values. AttachedToParent ties the child to the
						// main task.
						slots[slotIndex] = Task.Factory.StartNew(() => {
							ConvertFileTask(progForm, resultItem, routeConfig);
						}, cancelToken, TaskCreationOptions.AttachedToParent, TaskScheduler.Default).ContinueWith(task => {
							progForm.TaskProgress(slotIndex, false);
						});
					} catch(OperationCanceledException) {
						throw;
					} catch(AggregateException ex) {
						// An AggregateException from one item is logged and scheduling continues,
						// unless it holds a TaskCanceledException; that is turned into a cancel
						// which stops the loop.
						foreach(Exception innerEx in ex.InnerExceptions) {
							if(!(innerEx is TaskCanceledException)) {
								LogErrExpWrite(innerEx);
							} else {
								throw new OperationCanceledException();
							}
						}
					} catch(Exception ex) {
						LogErrExpWrite(ex);
					}
				}
			} catch(OperationCanceledException) {
			} catch(AggregateException ex) {
				foreach(Exception innerEx in ex.InnerExceptions) {
					if(!(innerEx is TaskCanceledException)) {
						LogErrExpWrite(innerEx);
						failed = true;
					}
				}
			} catch(Exception ex) {
				LogErrExpWrite(ex);
				failed = true;
			}

			// Waits for every started slot, whatever ended the loop, so EndProgress runs only when
			// no conversion is still writing results. Exceptions are ignored here because
			// ConvertFileTask records its own errors.
			foreach(Task slot in slots) {
				if(slot != null) {
					try {
						slot.Wait();
					} catch(Exception) {
					}
				}
			}

			progForm.EndProgress(failed);
		}

		/// <summary>
		/// Converts one item with its own AudRouteConverter and records the outcome on the
		/// ResultItem: Done with the created files, Skipped, or Error with a message, and the item
		/// is unchecked in each of these cases. Catch clauses are tried from top to bottom, so the
		/// specific converter exceptions must stay above AudConvException and Exception. A canceled
		/// file gets no status change and no progress step.
		/// </summary>
		private void ConvertFileTask(ProgressForm progForm, ResultItem resultItem, AudConvRouteConfig routeConfig) {
			CancellationToken cancelToken = m_cancelTokenSource.Token;
			AudRouteConverter converter = new AudRouteConverter(routeConfig, m_cancelTokenSource);
			bool canceled = false;

			try {
				cancelToken.ThrowIfCancellationRequested();

				converter.Initialize(AppOptions.tempFolder);
				// An empty output folder tells the converter to write the output beside the input.
				string outputFolder = AppOptions.sameAsInputFolder ? "" : AppOptions.outputFolder;
				if(resultItem.FilePath.InBsa) {
					bool createSubFolders = AppOptions.createSubFolders && resultItem.FilePath.HasBasePath;
					converter.ConvertFromBsa(resultItem.FilePath.BasePath, resultItem.FilePath.RelativePath, outputFolder, AppOptions.overwriteFile, createSubFolders);
				} else {
					// With sub folders on, the input's relative folder is kept under the output
					// folder: output "D:\out" with relative path "voice\a.wav" gives
					// "D:\out\voice".
					if(outputFolder.Length > 0 && AppOptions.createSubFolders && resultItem.FilePath.HasBasePath) {
						outputFolder = Path.GetDirectoryName(Path.Combine(outputFolder, resultItem.FilePath.RelativePath));
					}
					converter.ConvertFromFile(resultItem.FilePath.FullPath, outputFolder, AppOptions.overwriteFile);
				}

				resultItem.Status = ResultStatus.Done;
				resultItem.Checked = false;
				resultItem.SetLogDone(converter.CreatedFiles.ToList());
				resultItem.OutputFiles = converter.CreatedFiles;
			} catch(OperationCanceledException) {
				canceled = true;
			} catch(AudConvSkippedException ex) {
				resultItem.Status = ResultStatus.Skipped;
				resultItem.Checked = false;
				resultItem.SetLogSkipped(ex.Message);
				LogWarnWrite(ex.Message + "\n");
			} catch(AudConvCannotMoveOutputFileException ex) {
				resultItem.Status = ResultStatus.Error;
				resultItem.Checked = false;
				resultItem.SetLogError(ex.Message);
				LogErrWrite(ex.Message + "\n");
			} catch(AudConvNecessaryFileMissingException ex) {
				resultItem.Status = ResultStatus.Error;
				resultItem.Checked = false;
				resultItem.SetLogError(ex.Message);
				LogErrWrite(ex.Message + "\n");
			} catch(AudConvCommandErrorException ex) {
				resultItem.Status = ResultStatus.Error;
				resultItem.Checked = false;
				// Command errors add the tool's log text to both the row log and the main log.
				resultItem.SetLogError(ex.Message + "\r\n" + ex.LogText);
				LogErrWrite(ex.Message + "\n" + ex.LogText + "\n");
			} catch(AudConvConversionException ex) {
				resultItem.Status = ResultStatus.Error;
				resultItem.Checked = false;
				resultItem.SetLogError(ex.Message);
				LogErrExpWrite(ex);
			} catch(AudConvFileNotFoundException ex) {
				resultItem.Status = ResultStatus.Error;
				resultItem.Checked = false;
				resultItem.SetLogError(ex.Message);
				LogErrWrite(ex.Message + "\n");
			} catch(AudConvException ex) {
				resultItem.Status = ResultStatus.Error;
				resultItem.Checked = false;
				resultItem.SetLogExp(ex, "");
				LogErrExpWrite(ex);
			} catch(Exception ex) {
				resultItem.Status = ResultStatus.Error;
				resultItem.Checked = false;
				resultItem.SetLogExp(ex, "");
				LogErrExpWrite(ex);
			}

			// Canceled files skip the progress step and row update, so after a cancel the progress
			// count stays below the total.
			if(!canceled) {
				progForm.UpdateProgress(true);
				TaskUpdateLvItem(resultItem);
			}
		}

		private void TaskUpdateLvItem(ResultItem resultItem) {
		}

		/// <summary>
		/// Builds the columns from AppOptions.columnDef and one group per ResultGroup name, then
		/// attaches the sorter. The sub-items added in MainList_AddItem must follow this column
		/// order.
		/// </summary>
		private void MainList_Init() {
			listView1.BeginUpdate();
			listView1.Items.Clear();
			listView1.Columns.Clear();
			listView1.Groups.Clear();

			listView1.AllowColumnReorder = false;
			listView1.FullRowSelect = true;
			listView1.MultiSelect = true;
			listView1.LabelEdit = false;
			listView1.View = View.Details;
			listView1.GridLines = true;
			listView1.CheckBoxes = true;
			listView1.HideSelection = false;
			listView1.ShowGroups = AppOptions.groupingFileList;

			m_listViewSorter = new BxListViewItemComparer();
			m_listViewSorter.ColumnModes = ColumnConst.DefaultCompareModes;
			listView1.ListViewItemSorter = m_listViewSorter;
			listView1.MouseWheel += listView1_MouseWheel;

			listView1.Font = AppFormat.MainList_Font;
			listView1.ForeColor = AppFormat.MainList_RowsTextColor;
			listView1.BackColor = AppFormat.MainList_RowsBackColor;

			foreach(ColumnDefItem columnDef in AppOptions.columnDef.Values) {
				HorizontalAlignment alignment = HorizontalAlignment.Left;
				// The sign of Alignment selects the side: negative is left, zero is center,
				// positive is right.
				if(columnDef.Alignment < 0) {
					alignment = HorizontalAlignment.Left;
				} else if(columnDef.Alignment == 0) {
					alignment = HorizontalAlignment.Center;
				} else if(columnDef.Alignment > 0) {
					alignment = HorizontalAlignment.Right;
				}
				string columnText = Trns.Get("$ColumnName." + columnDef.Name + "," + columnDef.Name);
				listView1.Columns.Add(columnDef.Name, columnText, columnDef.Width, alignment, 0);
			}

			foreach(string groupName in ResultGroup.Groups) {
				string groupHeader = Trns.Get("$GroupName." + groupName + "," + groupName);
				listView1.Groups.Add(groupName, groupHeader);
			}

			// Shows the sort arrow for the comparer's current column and order.
			listView1.SetSortIcon(m_listViewSorter.Column, m_listViewSorter.Order);
			listView1.EndUpdate();

			MainList_ResizeColumns();
		}

		/// <summary>
		/// After a language change, renames the columns and group headers in place and re-sorts,
		/// keeping the rows and their state.
		/// </summary>
		private void MainList_ReInit() {
			try {
				m_listView1_Locker.BeginLock();
				listView1.BeginUpdate();
				// The sorter is detached so that renaming does not trigger a sort; it is
				// reattached and the list sorted in finally.
				listView1.ListViewItemSorter = null;

				listView1.Font = AppFormat.MainList_Font;
				listView1.ForeColor = AppFormat.MainList_RowsTextColor;
				listView1.BackColor = AppFormat.MainList_RowsBackColor;

				foreach(ColumnDefItem columnDef in AppOptions.columnDef.Values) {
					string columnText = Trns.Get("$ColumnName." + columnDef.Name + "," + columnDef.Name);
					listView1.Columns[columnDef.Name].Text = columnText;
				}

				foreach(ListViewGroup group in listView1.Groups) {
					string groupHeader = Trns.Get("$GroupName." + group.Name + "," + group.Name);
					group.Header = groupHeader;
				}
			} finally {
				listView1.ListViewItemSorter = m_listViewSorter;
				MainList_Sort();
				MainList_ResizeColumns();
				listView1.EndUpdate();
				m_listView1_Locker.EndLock();
			}
		}

		/// <summary>
		/// Decides whether a proposed check change stands. Under the list lock it does nothing, so
		/// changes made by code go through. A change started by a single mouse-down on the checkbox
		/// glyph is accepted and copied to the ResultItem, which moves the row to its group. For
		/// any other change, such as one from a double-click, NewValue is flipped, which for a
		/// checked/unchecked toggle restores the current state.
		/// </summary>
		private void listView1_ItemCheck(object sender, ItemCheckEventArgs e) {
			if(!m_listView1_Locker.IsFree() || e.Index < 0) {
				return;
			}

			LogDebugFormat("listView1_ItemCheck  dblclicked={0} chkboxclicked={1} clicked={2}\n", m_listView1_DoubleClicked, m_listView1_CheckBoxClicked, m_listView1_LeftClicked);

			if(!m_listView1_DoubleClicked && m_listView1_CheckBoxClicked) {
				// Only the first ItemCheck after a left mouse-down can start a batch; clearing the
				// flag keeps later events from the same click from starting it again.
				if(m_listView1_LeftClicked) {
					m_listView1_LeftClicked = false;

					//選択中の行のチェックボックスをクリックした場合はまとめてチェックする
					if(listView1.SelectedIndices.IndexOf(e.Index) >= 0) {
						bool checkTo = e.NewValue == CheckState.Checked;
						m_listView1_CheckingIndexes.Clear();
						foreach(int index in listView1.SelectedIndices) {
							if(listView1.Items[index].Checked != checkTo) {
								m_listView1_CheckingIndexes.Add(index);
							}
						}
						LogDebugFormat("*STARTCHECKING* listView1_ItemCheck count={0}\n", m_listView1_CheckingIndexes.Count);
						listView1.BeginUpdate();
						m_listView1_MultiCheckLocker.BeginLock();
						listView1.ListViewItemSorter = null;
					}
				}

				ListViewItem lvItem = listView1.Items[e.Index];
				LogDebugFormat("*CHECK* listView1_ItemCheck  #{0} cur={1} check={2} to {3}\n", e.Index, lvItem.Checked, e.CurrentValue, e.NewValue);
				ResultItem resultItem = (ResultItem) lvItem.Tag;
				resultItem.Checked = e.NewValue == CheckState.Checked;
				// Setting resultItem.Checked can change its Group, so the row is moved to the
				// matching group at once.
				lvItem.Group = listView1.Groups[resultItem.Group];

				m_listView1_CheckingIndexes.Remove(e.Index);
				// When the last recorded index arrives, the multi-check lock is dropped, so the
				// ItemChecked event that follows does the one re-sort.
				if(m_listView1_CheckingIndexes.Count == 0) {
					m_listView1_MultiCheckLocker.ResetLock();
				}
			} else {
				//チェックボックス以外のクリックではチェックを変えない
				if(e.NewValue == CheckState.Checked) {
					e.NewValue = CheckState.Unchecked;
				} else {
					e.NewValue = CheckState.Checked;
				}
			}
		}

		/// <summary>
		/// Fires after each accepted change. Only when neither lock is held does it reattach the
		/// sorter, re-sort, end the update begun for a batch and refresh the counts, so a batch of
		/// 3 rows re-sorts once, after the third.
		/// </summary>
		private void listView1_ItemChecked(object sender, ItemCheckedEventArgs e) {
			if(m_listView1_Locker.IsFree() && m_listView1_MultiCheckLocker.IsFree()) {
				LogDebugFormat("*ENDCHECKING* listView1_ItemChecked  #{0} checkTo={1} count={2}\n", e.Item.Index, e.Item.Checked, m_listView1_CheckingIndexes.Count);
				listView1.ListViewItemSorter = m_listViewSorter;
				MainList_Sort();
				listView1.EndUpdate();
				UpdateUIStatus();
			} else {
				LogDebugFormat("*LOCKCHEKING* lock1={0} lock2={1} listView1_ItemChecked  #{2} checkTo={3} count={4}\n", m_listView1_Locker.Count, m_listView1_MultiCheckLocker.Count, e.Item.Index, e.Item.Checked, m_listView1_CheckingIndexes.Count);
			}
		}

		/// <summary>
		/// Records the button, the click count and whether the hit is the checkbox glyph (the state
		/// image), for listView1_ItemCheck, which runs between mouse-down and mouse-up.
		/// </summary>
		private void listView1_MouseDown(object sender, MouseEventArgs e) {
			ListViewHitTestInfo hitInfo = listView1.HitTest(e.X, e.Y);
			LogDebugFormat("MouseDown e.Clicks={0} Loc={1}\n", e.Clicks, hitInfo.Location);

			if(e.Button.HasFlag(MouseButtons.Left)) {
				m_listView1_LeftClicked = true;
			} else {
				m_listView1_LeftClicked = false;
			}
			m_listView1_CheckBoxClicked = hitInfo.Location.HasFlag(ListViewHitTestLocations.StateImage);

			if(e.Clicks == 2) {
				m_listView1_DoubleClicked = true;
			} else {
				m_listView1_DoubleClicked = false;
			}
		}

		private void listView1_MouseUp(object sender, MouseEventArgs e) {
			if(e.Button.HasFlag(MouseButtons.Right)) {
				// A right-click on empty space (hit location None) opens the list menu with no
				// row; right-clicks on rows are handled in listView1_MouseClick.
				if(listView1.ClientRectangle.Contains(e.Location) && listView1.HitTest(e.X, e.Y).Location.HasFlag(ListViewHitTestLocations.None)) {
					MainList_ShowListMenu(e.Location, null);
				}
			}
		}

		private void listView1_MouseDoubleClick(object sender, MouseEventArgs e) {
			LogDebugFormat("MouseDoubleClick e.Clicks={0}\n", e.Clicks);
			// Clears the double-click flag. A left double-click on a cell then opens the source
			// file, except that the status column of a converted row opens the output file.
			m_listView1_DoubleClicked = false;

			if(e.Button.HasFlag(MouseButtons.Left)) {
				ListViewHitTestInfo hitInfo = listView1.HitTest(e.Location);
				if(hitInfo.Item != null && hitInfo.SubItem != null && hitInfo.Location.HasFlag(ListViewHitTestLocations.Label)) {
					int columnIndex = hitInfo.Item.SubItems.IndexOf(hitInfo.SubItem);
					ResultItem resultItem = (ResultItem) hitInfo.Item.Tag;
					// A double-click on the status column of a converted row opens the output
					// instead of the source.
					if(columnIndex == ColumnConst.StatusIndex && resultItem.Status == ResultStatus.Done) {
						MainList_OpenOutputFile(resultItem);
					} else {
						MainList_OpenFile(resultItem);
					}
				}
			}
		}

		private void listView1_MouseMove(object sender, MouseEventArgs e) {
			MainList_ShowToolTip(e.X, e.Y);
		}

		private void listView1_MouseWheel(object sender, MouseEventArgs e) {
			// Rows move under a still pointer when the wheel scrolls, so the cursor's current
			// position is read again to pick the tooltip.
			MainList_ShowToolTip();
		}

		private void listView1_MouseLeave(object sender, EventArgs e) {
			MainList_HideToolTip();
		}

		private void listView1_MouseClick(object sender, MouseEventArgs e) {
			LogDebugFormat("right click {0}\n", e.Location.ToString());
			if(e.Button.HasFlag(MouseButtons.Right)) {
				ListViewHitTestInfo hitInfo = listView1.HitTest(e.Location);
				if(hitInfo.Item != null && hitInfo.SubItem != null && hitInfo.Location.HasFlag(ListViewHitTestLocations.Label)) {
					// A right-click on a row's text focuses that row first, because the menu's
					// item handlers act on FocusedItem.
					hitInfo.Item.Focused = true;
					MainList_ShowListMenu(e.Location, hitInfo.Item);
				}
			}
		}

		/// <summary>
		/// Shows or enables the row items from three facts about the row: whether one is given,
		/// whether it is inside a bsa, and whether it is converted. A loose file shows Open folder,
		/// while an archived one shows the bsa pair instead; the output items stay visible but are
		/// enabled only for Done rows. The list-wide items depend on the selection and row counts,
		/// and with no row only those remain visible.
		/// </summary>
		private void MainList_ShowListMenu(Point pos, ListViewItem lvItem = null) {
			bool hasItem = false;
			bool inBsa = false;
			bool isDone = false;
			if(lvItem != null && lvItem.Tag != null) {
				ResultItem resultItem = (ResultItem) lvItem.Tag;
				hasItem = true;
				if(resultItem.FilePath.InBsa) {
					inBsa = true;
				}
				if(resultItem.Status == ResultStatus.Done) {
					isDone = true;
				}
			}

			listMenuItem_OpenFile.Visible = hasItem;
			listMenuItem_OpenFile.Enabled = hasItem;
			listMenuItem_OpenFolder.Visible = hasItem && !inBsa;
			listMenuItem_OpenBsaFile.Visible = hasItem && inBsa;
			listMenuItem_OpenBsaFolder.Visible = hasItem && inBsa;
			listMenuItem_OpenFolder.Enabled = hasItem && !inBsa;
			listMenuItem_OpenBsaFile.Enabled = hasItem && inBsa;
			listMenuItem_OpenBsaFolder.Enabled = hasItem && inBsa;
			listMenuItem_Separator1.Visible = hasItem;
			listMenuItem_OpenOutputFile.Enabled = hasItem && isDone;
			listMenuItem_OpenOutputFolder.Enabled = hasItem && isDone;
			listMenuItem_OpenOutputFile.Visible = hasItem;
			listMenuItem_OpenOutputFolder.Visible = hasItem;
			listMenuItem_Separator2.Visible = hasItem;
			listMenuItem_DeleteRows.Enabled = listView1.SelectedItems.Count > 0;
			listMenuItem_DeleteDoneRows.Enabled = listView1.Groups[ResultGroup.Done].Items.Count > 0;
			listMenuItem_ClearFileList.Enabled = listView1.Items.Count > 0;
			listMenuItem_SelectAllRows.Enabled = listView1.Items.Count > 0;
			listMenuItem_Separator3.Visible = hasItem;
			listMenuItem_ShowFileStatus.Visible = hasItem;

			listMenu.Show(listView1, pos);
		}

		private void listView1_KeyDown(object sender, KeyEventArgs e) {
			if(e.KeyCode == Keys.Delete) {
				MainList_DeleteRows();
			} else if(e.KeyCode == Keys.A && e.Control) {
				MainList_SelectAllRows();
			} else if(e.KeyCode == Keys.C && e.Control) {
				MainList_CopyToClipboard();
			} else if(e.KeyCode == Keys.Up && e.Alt) {
				MainList_ScrollToPrevGroup();
			} else if(e.KeyCode == Keys.Down && e.Alt) {
				MainList_ScrollToNextGroup();
			}
		}

		private void listView1_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e) {
			e.DrawDefault = true;
		}

		private void listView1_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e) {
			MainList_ResizeColumns();
		}

		private void listView1_DrawItem(object sender, DrawListViewItemEventArgs e) {
			e.DrawDefault = true;
		}

		/// <summary>
		/// Owner-draws every cell: selection highlight, gray when disabled, alternating row shade,
		/// then the text with the column's alignment and path-style ellipsis. Because OwnerDraw is
		/// on, the first column also draws its own checkbox and the item label.
		/// </summary>
		private void listView1_DrawSubItem(object sender, DrawListViewSubItemEventArgs e) {
			ListView listView = (ListView) sender;
			if(e.ItemIndex < 0) {
				e.DrawDefault = true;
				return;
			}

			// MainList_Init sets HideSelection to false, so a selected row is highlighted even
			// when the list does not have focus.
			bool selected = e.Item.Selected && (listView.Focused || !listView.HideSelection);
			// Without grouping, rows at odd list indexes are shaded; with grouping, rows at odd
			// positions inside their own group are shaded, so the shading restarts at each group's
			// first row.
			bool isAltRow = (!listView.ShowGroups && e.Item != null && e.ItemIndex % 2 == 1)
				|| (listView.ShowGroups && e.Item != null && e.Item.Group != null && e.Item.Group.Items.IndexOf(e.Item) % 2 == 1);

			if(e.ColumnIndex != 0) {
				//背景
				using(Brush rowBrush = new SolidBrush(AppFormat.MainList_RowsBackColor))
				using(Brush altRowBrush = new SolidBrush(AppFormat.MainList_AltRowsBackColor)) {
					if(selected) {
						e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
					} else if(!listView.Enabled) {
						e.Graphics.FillRectangle(SystemBrushes.Control, e.Bounds);
					} else if(isAltRow) {
						e.Graphics.FillRectangle(altRowBrush, e.Bounds);
					} else {
						e.Graphics.FillRectangle(rowBrush, e.Bounds);
					}
				}

				//テキスト
				Color subTextColor = e.SubItem.ForeColor;
				if(!listView.Enabled) {
					subTextColor = SystemColors.WindowText;
				}
				if(selected) {
					subTextColor = SystemColors.HighlightText;
				}
				using(Brush textBrush = new SolidBrush(subTextColor))
				using(StringFormat format = new StringFormat()) {
					// Maps the header alignment to StringFormat: Left to Near, Center to Center,
					// Right to Far.
					if(e.Header.TextAlign == HorizontalAlignment.Left) {
						format.Alignment = StringAlignment.Near;
					} else if(e.Header.TextAlign == HorizontalAlignment.Center) {
						format.Alignment = StringAlignment.Center;
					} else if(e.Header.TextAlign == HorizontalAlignment.Right) {
						format.Alignment = StringAlignment.Far;
					}
					format.LineAlignment = StringAlignment.Center;
					format.FormatFlags = StringFormatFlags.NoWrap;
					format.Trimming = StringTrimming.EllipsisPath;
					e.Graphics.DrawString(e.SubItem.Text, e.SubItem.Font, textBrush, e.Bounds, format);
				}
				return;
			}

			//先頭列はチェックボックスとファイル名
			Rectangle iconBounds = e.Item.GetBounds(ItemBoundsPortion.Icon);
			Rectangle checkArea = e.Bounds;
			checkArea.Width = iconBounds.Left - 2;
			checkArea.Offset(2, 0);

			Size glyphSize;
			if(Application.RenderWithVisualStyles) {
				glyphSize = CheckBoxRenderer.GetGlyphSize(e.Graphics, CheckBoxState.MixedNormal);
			} else {
				glyphSize = SystemInformation.MenuCheckSize;
				glyphSize += new Size(3, 3);
			}
			Rectangle checkRect = new Rectangle(checkArea.X + (checkArea.Width - glyphSize.Width) / 2, checkArea.Y + (checkArea.Height - glyphSize.Height) / 2, glyphSize.Width, glyphSize.Height);
			Rectangle labelBounds = e.Item.GetBounds(ItemBoundsPortion.Label);
			Rectangle altRowBounds = e.Bounds;
			if(selected) {
				altRowBounds.Width = iconBounds.Left;
			}

			using(Brush rowBrush = new SolidBrush(AppFormat.MainList_RowsBackColor))
			using(Brush altRowBrush = new SolidBrush(AppFormat.MainList_AltRowsBackColor)) {
				// When the row is selected, only the label rectangle gets the highlight, so the
				// checkbox area is left out of this fill.
				if(selected) {
					e.Graphics.FillRectangle(SystemBrushes.Highlight, labelBounds);
				} else if(!listView.Enabled) {
					e.Graphics.FillRectangle(SystemBrushes.Control, e.Bounds);
				} else if(isAltRow) {
					e.Graphics.FillRectangle(altRowBrush, altRowBounds);
				} else {
					e.Graphics.FillRectangle(rowBrush, e.Bounds);
				}
			}

			if(Application.RenderWithVisualStyles) {
				CheckBoxRenderer.DrawCheckBox(e.Graphics, new Point(checkRect.X, checkRect.Y), e.Item.Checked ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal);
			} else {
				ControlPaint.DrawCheckBox(e.Graphics, checkRect, e.Item.Checked ? ButtonState.Checked : ButtonState.Normal);
			}

			Color textColor = e.Item.ForeColor;
			if(!listView.Enabled) {
				textColor = SystemColors.WindowText;
			}
			if(selected) {
				textColor = SystemColors.HighlightText;
			}
			using(Brush textBrush = new SolidBrush(textColor))
			using(StringFormat format = new StringFormat()) {
				format.Alignment = StringAlignment.Near;
				format.LineAlignment = StringAlignment.Center;
				format.FormatFlags = StringFormatFlags.NoWrap;
				format.Trimming = StringTrimming.EllipsisPath;
				e.Graphics.DrawString(e.Item.Text, e.Item.Font, textBrush, labelBounds, format);
			}

			// The focus rectangle is drawn around the label only.
			e.DrawFocusRectangle(labelBounds);
		}

		private void listView1_ColumnClick(object sender, ColumnClickEventArgs e) {
			// The comparer takes the clicked column, and MainList_Sort then sorts and updates the
			// header arrow.
			m_listViewSorter.Column = e.Column;
			MainList_Sort();
		}

		private void MainList_SaveStatus() {
		}

		/// <summary>
		/// Fits the first column to the space the other columns leave, minus 15 pixels, and never
		/// below 100. For example, a client width of 916 with the other columns summing to 400
		/// gives 501; if they summed to 850 the result would be 51, raised to 100.
		/// </summary>
		private void MainList_ResizeColumns() {
			if(m_listView1_ColumnResizing) {
				return;
			}
			m_listView1_ColumnResizing = true;

			//先頭列の幅を残りの幅に合わせる
			if(listView1.Columns.Count > 0) {
				int otherColumnsWidth = 0;
				for(int i = 1; i < listView1.Columns.Count; i++) {
					otherColumnsWidth += listView1.Columns[i].Width;
				}
				int firstColumnWidth = listView1.ClientSize.Width - otherColumnsWidth - 15;
				if(firstColumnWidth <= 100) {
					firstColumnWidth = 100;
				}
				listView1.Columns[0].Width = firstColumnWidth;
			}

			m_listView1_ColumnResizing = false;
		}

		private void MainList_ShowToolTip() {
			Point pos = listView1.PointToClient(Cursor.Position);
			MainList_ShowToolTip(pos.X, pos.Y);
		}

		private void MainList_ShowToolTip(int x, int y) {
			// Skipped while the list lock is held, so tooltips do not follow rows that are being
			// moved.
			if(!m_listView1_Locker.IsFree()) {
				return;
			}

			ListViewItem lvItem = listView1.GetItemAt(x, y);
			ListViewHitTestInfo hitInfo = listView1.HitTest(x, y);
			if(lvItem == null || hitInfo == null || hitInfo.SubItem == null) {
				m_bxToolTip.Hide();
				return;
			}

			int columnIndex = lvItem.SubItems.IndexOf(hitInfo.SubItem);
			ResultItem resultItem = (ResultItem) lvItem.Tag;
			string tipText = "";
			// Tooltip by column: the file column shows the full name, which may be shortened by
			// ellipsis; status shows the conversion log; HasLip shows the lip-file note. Other
			// columns show none.
			if(columnIndex == ColumnConst.FileIndex) {
				tipText = hitInfo.SubItem.Text;
			} else if(columnIndex == ColumnConst.HasLipIndex) {
				tipText = resultItem.TipHasLip;
			} else if(columnIndex == ColumnConst.StatusIndex) {
				tipText = resultItem.LogMsg;
			}

			if(tipText.Length > 0) {
				// The tip is shown 18 pixels right of and 15 pixels below the pointer, so it does
				// not sit under the cursor.
				m_bxToolTip.ShowOffset(tipText, listView1, hitInfo.SubItem, new Point(x, y), new Point(18, 15));
			} else {
				m_bxToolTip.Hide();
			}
		}

		private void MainList_HideToolTip() {
			// Hides the tip only when the list is not locked, matching MainList_ShowToolTip.
			if(m_listView1_Locker.IsFree()) {
				m_bxToolTip.Hide();
			}
		}

		/// <summary>
		/// Takes every row out of its group, then assigns groups and check marks again in Items
		/// order, so each group's rows appear in the order the last sort produced. It holds the
		/// list lock so the check writes pass listView1_ItemCheck untouched.
		/// </summary>
		private void MainList_RefreshGrouping() {
			try {
				m_listView1_Locker.BeginLock();
				foreach(ListViewItem lvItem in listView1.Items) {
					lvItem.Group = null;
				}
				foreach(ListViewItem lvItem in listView1.Items) {
					ResultItem resultItem = (ResultItem) lvItem.Tag;
					lvItem.Group = listView1.Groups[resultItem.Group];
					lvItem.Checked = resultItem.Checked;
				}
			} finally {
				m_listView1_Locker.EndLock();
			}
		}

		/// <summary>
		/// Switches group display and sorts with the sorter detached, then reattaches the sorter
		/// and sorts again through MainList_Sort.
		/// </summary>
		private void MainList_ChangeGrouping() {
			using(BxWaitCursor wait = new BxWaitCursor(null)) {
				try {
					m_listView1_Locker.BeginLock();
					listView1.BeginUpdate();
					listView1.ListViewItemSorter = null;
					listView1.ShowGroups = AppOptions.groupingFileList;
					listView1.Sort();
					MainList_RefreshGrouping();
				} catch(Exception ex) {
					LogErrExpWrite(ex);
				} finally {
					listView1.SetSortIcon(m_listViewSorter.Column, m_listViewSorter.Order);
					listView1.EndUpdate();
					m_listView1_Locker.EndLock();
					listView1.ListViewItemSorter = m_listViewSorter;
					MainList_Sort();
					MainList_ResizeColumns();
					UpdateUIStatus();
					listView1.Focus();
				}
			}
		}

		/// <summary>
		/// Sorts with the current comparer, then restores group order through
		/// MainList_RefreshGrouping. The lock nests when a caller already holds it, as
		/// MainList_AddFiles does. Exceptions are logged, and the sort icon, column fit and counts
		/// are still updated.
		/// </summary>
		private void MainList_Sort() {
			using(BxWaitCursor wait = new BxWaitCursor(null)) {
				try {
					m_listView1_Locker.BeginLock();
					listView1.BeginUpdate();
					listView1.Sort();
					MainList_RefreshGrouping();
				} catch(Exception ex) {
					LogErrExpWrite(ex);
				} finally {
					listView1.SetSortIcon(m_listViewSorter.Column, m_listViewSorter.Order);
					listView1.EndUpdate();
					m_listView1_Locker.EndLock();
					MainList_ResizeColumns();
					UpdateUIStatus();
				}
			}
		}

		/// <summary>
		/// Removes each selected row from all three collections through MainList_RemoveItem, with
		/// sorting and repainting suspended.
		/// </summary>
		private void MainList_DeleteRows() {
			using(BxWaitCursor wait = new BxWaitCursor(null)) {
				try {
					m_listView1_Locker.BeginLock();
					listView1.BeginUpdate();
					listView1.ListViewItemSorter = null;
					foreach(ListViewItem lvItem in listView1.SelectedItems) {
						ResultItem resultItem = (ResultItem) lvItem.Tag;
						MainList_RemoveItem(resultItem);
					}
				} catch(Exception ex) {
					LogErrExpWrite(ex);
				} finally {
					listView1.EndUpdate();
					m_listView1_Locker.EndLock();
					listView1.ListViewItemSorter = m_listViewSorter;
					MainList_ResizeColumns();
					UpdateUIStatus();
					listView1.Focus();
				}
			}
		}

		/// <summary>
		/// Removes every row whose group is Done, whether or not it is selected, then re-sorts.
		/// </summary>
		public void MainList_DeleteDoneRows() {
			using(BxWaitCursor wait = new BxWaitCursor(null)) {
				try {
					m_listView1_Locker.BeginLock();
					listView1.BeginUpdate();
					listView1.ListViewItemSorter = null;
					// RemoveAll's predicate also removes the name entry and the row, so all
					// three collections drop the same items in one pass.
					m_resultList.RemoveAll(item => {
						if(item.Group == ResultGroup.Done) {
							m_resultNames.Remove(item.DisplayName);
							listView1.Items.Remove(item.ViewItem);
							return true;
						}
						return false;
					});
				} catch(Exception ex) {
					LogErrExpWrite(ex);
				} finally {
					listView1.EndUpdate();
					m_listView1_Locker.EndLock();
					listView1.ListViewItemSorter = m_listViewSorter;
					MainList_Sort();
					MainList_ResizeColumns();
					UpdateUIStatus();
					listView1.Focus();
				}
			}
		}

		/// <summary>
		/// Asks first unless confirm is false, with Cancel as the default button, and then empties
		/// the ListView, the name set and the result list together.
		/// </summary>
		public void MainList_Clear(bool confirm = true) {
			if(confirm && DialogResult.OK != BxMessageBox.Show(this, Trns.Get("$Msg.ConfirmClearFileList,Are you sure you want to clear file list?"),
																	  Trns.Get("$MsgBox.Confirm,Confirm"),
																	  MessageBoxButtons.OKCancel,
																	  MessageBoxIcon.Asterisk,
																	  MessageBoxDefaultButton.Button2)) {
				return;
			}

			try {
				m_listView1_Locker.BeginLock();
				listView1.BeginUpdate();
				listView1.ListViewItemSorter = null;
				listView1.Items.Clear();
				m_resultNames.Clear();
				m_resultList.Clear();
			} catch(Exception ex) {
				LogErrExpWrite(ex);
			} finally {
				listView1.EndUpdate();
				m_listView1_Locker.EndLock();
				listView1.ListViewItemSorter = m_listViewSorter;
				MainList_Sort();
				MainList_ResizeColumns();
				UpdateUIStatus();
				listView1.Focus();
			}
		}

		private void MainList_SelectAllRows() {
			listView1.SelectAllItems();
		}

		/// <summary>
		/// Copies the first-column text of each selected row, one per line, as plain text; nothing
		/// happens when no row is selected.
		/// </summary>
		private void MainList_CopyToClipboard() {
			using(BxWaitCursor wait = new BxWaitCursor(null)) {
				try {
					if(listView1.SelectedItems.Count == 0) {
						return;
					}
					StringBuilder text = new StringBuilder();
					foreach(ListViewItem lvItem in listView1.SelectedItems) {
						text.AppendLine(lvItem.Text);
					}
					Clipboard.SetText(text.ToString(), TextDataFormat.Text);
				} catch(Exception ex) {
					LogErrExpWrite(ex);
				}
			}
		}

		private void MainList_ScrollToGroup(string groupName) {
			// Works only with groups shown and rows present. It selects and scrolls to the first
			// row of the named group, and does nothing if that group is empty.
			if(!listView1.ShowGroups || listView1.Items.Count < 1 || listView1.Groups.Count < 1) {
				return;
			}

			ListViewGroup targetGroup = null;
			foreach(ListViewGroup group in listView1.Groups) {
				if(group.Name == groupName) {
					targetGroup = group;
					break;
				}
			}

			if(targetGroup != null && targetGroup.Items.Count > 0) {
				listView1.FocusedItem = targetGroup.Items[0];
				listView1.SelectedItems.Clear();
				targetGroup.Items[0].Selected = true;
				targetGroup.Items[0].EnsureVisible();
			}
		}

		/// <summary>
		/// From a row inside a group, jumps to that group's first row; from a group's first row,
		/// jumps to the first row of the nearest earlier group that has rows. For example, focus on
		/// row 3 of group 3 goes to row 0 of group 3, and focus on row 0 of group 3, with group 2
		/// empty and group 1 not, goes to row 0 of group 1.
		/// </summary>
		private void MainList_ScrollToPrevGroup() {
			if(!listView1.ShowGroups || listView1.Items.Count < 1 || listView1.FocusedItem == null || listView1.FocusedItem.Group == null) {
				return;
			}

			int itemIndex = listView1.FocusedItem.Group.Items.IndexOf(listView1.FocusedItem);
			int groupIndex = listView1.Groups.IndexOf(listView1.FocusedItem.Group);

			//グループの先頭なら前のグループ、そうでなければ今のグループの先頭へ
			int startGroupIndex = -1;
			if(itemIndex <= 0) {
				if(groupIndex > 0) {
					startGroupIndex = groupIndex - 1;
				}
			} else {
				startGroupIndex = groupIndex;
			}
			if(startGroupIndex < 0) {
				return;
			}

			int targetGroupIndex = -1;
			for(int i = startGroupIndex; i >= 0; i--) {
				if(listView1.Groups[i].Items.Count > 0) {
					targetGroupIndex = i;
					break;
				}
			}

			if(targetGroupIndex >= 0) {
				ListViewItem targetItem = listView1.Groups[targetGroupIndex].Items[0];
				listView1.FocusedItem = targetItem;
				listView1.SelectedItems.Clear();
				targetItem.Selected = true;
				targetItem.EnsureVisible();
			}
		}

		/// <summary>
		/// Jumps to the first row of the next group that has rows. When no later group has rows, it
		/// goes to the last row of the current group instead, or does nothing if focus is already
		/// there. For example, focus on row 1 of the last filled group, which has 5 rows, goes to
		/// row 4.
		/// </summary>
		private void MainList_ScrollToNextGroup() {
			if(!listView1.ShowGroups || listView1.Items.Count < 1 || listView1.FocusedItem == null || listView1.FocusedItem.Group == null) {
				return;
			}

			int itemIndex = listView1.FocusedItem.Group.Items.IndexOf(listView1.FocusedItem);
			int groupIndex = listView1.Groups.IndexOf(listView1.FocusedItem.Group);
			int startGroupIndex = -1;
			bool toLastItem = false;

			bool isLastGroup = true;
			for(int i = groupIndex + 1; i < listView1.Groups.Count; i++) {
				if(listView1.Groups[i].Items.Count > 0) {
					isLastGroup = false;
					break;
				}
			}

			//最後のグループなら、そのグループの末尾へ
			if(isLastGroup) {
				if(itemIndex < listView1.FocusedItem.Group.Items.Count - 1) {
					startGroupIndex = groupIndex;
					toLastItem = true;
				}
			} else {
				startGroupIndex = groupIndex + 1;
			}
			if(startGroupIndex < 0) {
				return;
			}

			int targetGroupIndex = -1;
			for(int i = startGroupIndex; i < listView1.Groups.Count; i++) {
				if(listView1.Groups[i].Items.Count > 0) {
					targetGroupIndex = i;
					break;
				}
			}

			if(targetGroupIndex >= 0) {
				ListViewGroup targetGroup = listView1.Groups[targetGroupIndex];
				int targetItemIndex = toLastItem ? targetGroup.Items.Count - 1 : 0;
				listView1.FocusedItem = targetGroup.Items[targetItemIndex];
				listView1.SelectedItems.Clear();
				targetGroup.Items[targetItemIndex].Selected = true;
				targetGroup.Items[targetItemIndex].EnsureVisible();
			}
		}

		/// <summary>
		/// Adds each path: folders recursively, files of the input type directly, and bsa archives
		/// through their matching entries. Paths that no longer exist and files of other types are
		/// skipped. Rows are inserted with the list lock held and with sorting and repainting
		/// suspended, then sorted once, and the number of new rows and the time taken are logged,
		/// or a warning when nothing was added.
		/// </summary>
		private void MainList_AddFiles(List<string> files) {
			// Created without a using block and disposed in finally after the sort, so the wait
			// cursor covers the whole add.
			BxWaitCursor wait = new BxWaitCursor(null);
			Stopwatch stopwatch = new Stopwatch();
			stopwatch.Start();
			try {
				// redraw is true so the adding hint is painted before the loop blocks the UI
				// thread.
				UpdateUIStatus("$Msg.HintAddingFiles,Adding files...", true);
				m_mainList_AddedCount = 0;

				listView1.BeginUpdate();
				m_listView1_Locker.BeginLock();
				listView1.ListViewItemSorter = null;

				foreach(string file in files) {
					bool isDirectory = Directory.Exists(file);
					bool isFile = File.Exists(file);
					if(!isDirectory && !isFile) {
						continue;
					}

					string ext = Path.GetExtension(file).ToLower();
					// Directories are checked before extensions, so a folder whose name ends in an
					// input extension is still scanned as a folder.
					if(isDirectory) {
						MainList_AddFolder(file);
					} else if(AppOptions.inputType.ContainsAny(ext)) {
						MainList_AddSingleFile(file);
					} else if(TesBsaReader.IsBsaExtension(file)) {
						MainList_AddBsa(file);
					}
				}
			} catch(Exception ex) {
				LogErrExpWrite(ex);
			} finally {
				stopwatch.Stop();
				if(m_mainList_AddedCount == 0) {
					LogWarnWrite(Trns.Get("$Msg.NoAdditionalFiles,There was no additional files that can be.") + "\n");
				} else {
					LogWrite(Trns.GetFormat("$Msg.AddedFiles,Added {0} files. - {1:F2} sec.", m_mainList_AddedCount, stopwatch.Elapsed.TotalSeconds) + "\n");
				}

				listView1.ListViewItemSorter = m_listViewSorter;
				MainList_Sort();
				listView1.EndUpdate();
				m_listView1_Locker.EndLock();
				wait.Dispose();

				MainList_ResizeColumns();
				UpdateUIStatus();
				listView1.Focus();
			}
		}

		/// <summary>
		/// Opens the source file through the shell. An archived sound is first extracted to temp,
		/// and a .fuz is unpacked to its .xwm in temp, so the associated player receives a playable
		/// file. Errors are logged.
		/// </summary>
		private void MainList_OpenFile(ResultItem resultItem) {
			using(BxWaitCursor wait = new BxWaitCursor(null)) {
				try {
					if(resultItem == null) {
						return;
					}
					string filePath = resultItem.FilePath.FullPath;
					if(resultItem.FilePath.InBsa) {
						filePath = ExtractBsaSoundFileToTemp(resultItem.FilePath.BasePath, resultItem.FilePath.RelativePath);
					} else {
						filePath = ExtractToTempIfFuz(filePath);
					}
					Process.Start("\"" + filePath + "\"");
				} catch(Exception ex) {
					LogErrExpWrite(ex);
				}
			}
		}

		private void MainList_OpenFolder(ResultItem resultItem) {
			using(BxWaitCursor wait = new BxWaitCursor(null)) {
				try {
					if(resultItem == null) {
						return;
					}
					string folderPath = Path.GetDirectoryName(resultItem.FilePath.FullPath);
					// For archived rows, the folder of the bsa file is opened instead of the
					// asset's own path.
					if(resultItem.FilePath.InBsa) {
						folderPath = Path.GetDirectoryName(resultItem.FilePath.BasePath);
					}
					Process.Start("\"" + folderPath + "\"");
				} catch(Exception ex) {
					LogErrExpWrite(ex);
				}
			}
		}

		private void MainList_OpenBsaFile(ResultItem resultItem) {
			using(BxWaitCursor wait = new BxWaitCursor(null)) {
				try {
					if(resultItem == null || !resultItem.FilePath.InBsa) {
						return;
					}
					string bsaPath = resultItem.FilePath.BasePath;
					Process.Start("\"" + bsaPath + "\"");
				} catch(Exception ex) {
					LogErrExpWrite(ex);
				}
			}
		}

		private void MainList_OpenOutputFile(ResultItem resultItem) {
			using(BxWaitCursor wait = new BxWaitCursor(null)) {
				try {
					// Works only for Done rows with at least one output. It opens the first
					// created file, and unpacks a .fuz output to .xwm the same way as for the
					// source.
					if(resultItem == null || resultItem.Status != ResultStatus.Done || resultItem.OutputFiles.Count < 1) {
						return;
					}
					string filePath = resultItem.OutputFiles.First();
					filePath = ExtractToTempIfFuz(filePath);
					Process.Start("\"" + filePath + "\"");
				} catch(Exception ex) {
					LogErrExpWrite(ex);
				}
			}
		}

		private void MainList_OpenOutputFolder(ResultItem resultItem) {
			using(BxWaitCursor wait = new BxWaitCursor(null)) {
				try {
					if(resultItem == null || resultItem.Status != ResultStatus.Done || resultItem.OutputFiles.Count < 1) {
						return;
					}
					string folderPath = Path.GetDirectoryName(resultItem.OutputFiles.First());
					Process.Start("\"" + folderPath + "\"");
				} catch(Exception ex) {
					LogErrExpWrite(ex);
				}
			}
		}

		private void MainList_ShowFileInfo(ResultItem resultItem) {
			try {
				if(resultItem == null) {
					return;
				}
				// The status dialog is modal and is disposed after it closes; an exception while
				// showing it is logged.
				FileStatusForm frm = new FileStatusForm();
				frm.Init(resultItem);
				frm.ShowDialog(this);
				frm.Dispose();
			} catch(Exception ex) {
				LogErrExpWrite(ex);
			}
		}

		/// <summary>
		/// fuzファイルならxwmを一時フォルダに取り出してそのパスを返す
		/// </summary>
		private string ExtractToTempIfFuz(string inPath) {
			// Any other extension returns the path unchanged; "voice.fuz", for example, becomes
			// "voice.xwm" in a temp folder.
			if(Path.GetExtension(inPath).ToLower() != ".fuz") {
				return inPath;
			}
			string outPath = Path.Combine(AppOptions.TempFiles.GetTempFolder(), Path.GetFileNameWithoutExtension(inPath) + ".xwm");
			TesFuzUtil.ExtractFuz(inPath, outPath, null, true);
			return outPath;
		}

		/// <summary>
		/// bsa内のサウンドファイルを一時フォルダに取り出してそのパスを返す
		/// </summary>
		private string ExtractBsaSoundFileToTemp(string bsaPath, string assetFile) {
			string outPath;
			string key = bsaPath + "@@" + assetFile;
			// Results are cached per archive and asset, so the first open extracts the file and
			// later opens reuse it. A .fuz asset is extracted and then unpacked to .xwm, and the
			// cached path is that of the .xwm.
			if(m_extractBsaFiles.ContainsKey(key)) {
				outPath = m_extractBsaFiles[key];
			} else {
				string ext = Path.GetExtension(assetFile).ToLower();
				// Each extraction gets a new temp folder, so assets with the same file name in
				// different archive folders do not share a temp path.
				outPath = Path.Combine(AppOptions.TempFiles.GetTempFolder(), Path.GetFileNameWithoutExtension(assetFile) + ext);

				TesBsaReader bsaReader = new TesBsaReader();
				bsaReader.LoadHeader(bsaPath);
				bsaReader.ExtractFileData(assetFile, outPath);
				if(ext == ".fuz") {
					string xwmPath = Path.ChangeExtension(outPath, "xwm");
					TesFuzUtil.ExtractFuz(outPath, xwmPath, null, true);
					outPath = xwmPath;
				}
				m_extractBsaFiles.Add(key, outPath);
			}
			return outPath;
		}

		/// <summary>
		/// Adds one row for each archive entry whose extension is an input type. All these rows
		/// take the archive's write time, and each takes its entry's size. When the lip option is
		/// on, lip status comes from the .fuz data or from a .lip entry with the same name in the
		/// same archive.
		/// </summary>
		private void MainList_AddBsa(string bsaPath) {
			FileInfo bsaFileInfo = new FileInfo(bsaPath);
			TesBsaReader bsaReader = new TesBsaReader();
			bsaReader.LoadHeader(bsaPath);
			foreach(TesBsaFileInfo assetInfo in bsaReader.GetFileInfoList("*.*")) {
				string ext = BxPath.GetExtension(assetInfo.FileName).ToLower();
				if(!AppOptions.inputType.ContainsAny(ext)) {
					continue;
				}

				ResultItem resultItem = new ResultItem();
				resultItem.FilePath = new BsarablePath(bsaPath, assetInfo.FileName);
				resultItem.FileTime = bsaFileInfo.LastWriteTime;
				resultItem.FileSize = assetInfo.FileSize;
				if(ext == ".fuz") {
					if(AppOptions.showLipExists) {
						using(MemoryStream stream = new MemoryStream(bsaReader.GetFileData(assetInfo.FileName, 0))) {
							resultItem.HasLip = TesFuzUtil.HasLip(stream);
						}
					}
					resultItem.IsFuz = true;
				} else if(AppOptions.showLipExists) {
					resultItem.HasLip = bsaReader.IsFileExist(BxPath.ChangeExtension(assetInfo.FileName, ".lip"));
				}
				MainList_AddItem(resultItem);
			}
		}

		/// <summary>
		/// An input type with a single extension narrows the search to "*&lt;ext&gt;"; otherwise
		/// every file is enumerated and MainList_AddSingleFile filters by extension. The folder is
		/// passed as the base path, so each row keeps its path relative to that folder.
		/// </summary>
		private void MainList_AddFolder(string folderPath) {
			string searchPattern = "*.*";
			if(AppOptions.inputType.IsSingleExt) {
				searchPattern = "*" + AppOptions.inputType.GetSingleExt();
			}
			foreach(string filePath in Directory.EnumerateFiles(folderPath, searchPattern, SearchOption.AllDirectories)) {
				MainList_AddSingleFile(filePath, folderPath);
			}
		}

		private void MainList_AddSingleFile(string filePath, string basePath = null) {
			string ext = BxPath.GetExtension(filePath).ToLower();
			if(!AppOptions.inputType.ContainsAny(ext)) {
				return;
			}

			FileInfo fileInfo = new FileInfo(filePath);
			ResultItem resultItem = new ResultItem();
			if(basePath != null) {
				// The relative path is the part after the base folder and its separator: base
				// "C:\snd" and file "C:\snd\a\b.wav" give "a\b.wav", which is used later for sub
				// folder output.
				string relativePath = filePath.Substring(BxPath.AddLastDirChar(basePath).Length);
				resultItem.FilePath = new BsarablePath(filePath, basePath, relativePath);
			} else {
				resultItem.FilePath = new BsarablePath(filePath);
			}
			resultItem.FileTime = fileInfo.LastWriteTime;
			resultItem.FileSize = fileInfo.Length;
			if(ext == ".fuz") {
				if(AppOptions.showLipExists) {
					resultItem.HasLip = TesFuzUtil.HasLip(filePath);
				}
				resultItem.IsFuz = true;
			} else if(AppOptions.showLipExists) {
				resultItem.HasLip = File.Exists(BxPath.ChangeExtension(filePath, ".lip"));
			}
			MainList_AddItem(resultItem);
		}

		/// <summary>
		/// Rejects a display name that is already listed. Otherwise it checks the item and builds
		/// the row with sub-items in column order (type, status, lip, time, size), each named after
		/// its ColumnConst so cells can be found by name. UseItemStyleForSubItems is off so the lip
		/// and status cells keep their own colors. The name is recorded and the added count raised
		/// only after the row is in the list.
		/// </summary>
		private void MainList_AddItem(ResultItem resultItem) {
			if(m_resultNames.Contains(resultItem.DisplayName)) {
				return;
			}

			resultItem.Checked = true;
			m_resultList.Add(resultItem);

			ListViewItem lvItem = new ListViewItem(resultItem.DisplayName);
			lvItem.UseItemStyleForSubItems = false;
			lvItem.Tag = resultItem;
			lvItem.Checked = resultItem.Checked;
			lvItem.ForeColor = resultItem.FileNameColor;
			lvItem.SubItems.Add(resultItem.DisplayFileType).Name = ColumnConst.FileType;
			lvItem.SubItems.Add(resultItem.DisplayStatus).Name = ColumnConst.Status;
			ListViewItem.ListViewSubItem lipSubItem = lvItem.SubItems.Add(resultItem.DisplayHasLip);
			lipSubItem.Name = ColumnConst.HasLip;
			lipSubItem.ForeColor = resultItem.HasLipColor;
			lvItem.SubItems.Add(resultItem.DisplayFileTime).Name = ColumnConst.Time;
			lvItem.SubItems.Add(resultItem.DisplayFileSize).Name = ColumnConst.Size;
			lvItem.Group = listView1.Groups[resultItem.Group];

			resultItem.ViewItem = listView1.Items.Add(lvItem);
			m_resultNames.Add(resultItem.DisplayName);
			m_mainList_AddedCount++;
		}

		private void MainList_RemoveItem(ResultItem resultItem) {
			// Removes the item from the name set, the result list and the ListView, so the three
			// stay in step.
			m_resultNames.Remove(resultItem.DisplayName);
			m_resultList.Remove(resultItem);
			listView1.Items.Remove(resultItem.ViewItem);
		}

		/// <summary>
		/// Off the UI thread, it puts the managed thread id in front of the message and calls
		/// itself again through Invoke, which is synchronous, so the worker waits until the text is
		/// appended; the returned string includes that prefix. On the UI thread, it moves the caret
		/// to the end, sets the selection color and appends the text, so each call keeps its own
		/// color.
		/// </summary>
		public static string _LogWriteByColor(Color color, string msg) {
			if(AppOptions.mainForm.textLog.InvokeRequired) {
				//別スレッドからの呼び出しはUIスレッドで実行する
				msg = "[" + Thread.CurrentThread.ManagedThreadId + "] " + msg;
				LogWriteCallback callback = new LogWriteCallback(_LogWriteByColor);
				AppOptions.mainForm.Invoke(callback, new object[] { color, msg });
			} else {
				lock(m_logLocker) {
					AppOptions.mainForm.textLog.Select(AppOptions.mainForm.textLog.Text.Length, 0);
					AppOptions.mainForm.textLog.SelectionColor = color;
					AppOptions.mainForm.textLog.AppendText(msg);
					AppOptions.mainForm.textLog.ScrollToCaret();
				}
			}
			return msg;
		}

		public static string LogWrite(string msg) {
			return _LogWriteByColor(AppFormat.Log_NormalColor, msg);
		}

		public static string LogInfoWrite(string msg) {
			return _LogWriteByColor(AppFormat.Log_InfoColor, msg);
		}

		public static string LogWarnWrite(string msg) {
			// The translated prefix goes in front of the message, and a call from a worker then
			// adds the thread id in front of both, as in "[7] Warning: text".
			return _LogWriteByColor(AppFormat.Log_WarningColor, Trns.Get("$Msg.WarningPrefix,Warning: ") + msg);
		}

		public static string LogErrWrite(string msg) {
			return _LogWriteByColor(AppFormat.Log_ErrorColor, Trns.Get("$Msg.ErrorPrefix,ERROR: ") + msg);
		}

		public static string LogDebugWrite(string msg) {
			// Outside debug mode nothing is written, but the text that would have been logged is
			// still returned.
			if(AppOptions.debugMode) {
				return _LogWriteByColor(AppFormat.Log_DebugColor, Trns.Get("$Msg.DebugPrefix,Debug: ") + msg);
			}
			return "[" + Thread.CurrentThread.ManagedThreadId + "] " + Trns.Get("$Msg.DebugPrefix,Debug: ") + msg;
		}

		private static string _LogFormatByColor(Color color, string format, params object[] objs) {
			// Every Log*Format call goes through string.Format, so a literal '{' or '}' in the
			// format must be doubled.
			string msg = string.Format(format, objs);
			return _LogWriteByColor(color, msg);
		}

		public static string LogFormat(string format, params object[] objs) {
			return _LogFormatByColor(AppFormat.Log_NormalColor, format, objs);
		}

		public static string LogInfoFormat(string format, params object[] objs) {
			return _LogFormatByColor(AppFormat.Log_InfoColor, format, objs);
		}

		public static string LogWarnFormat(string format, params object[] objs) {
			return _LogFormatByColor(AppFormat.Log_WarningColor, Trns.Get("$Msg.WarningPrefix,Warning: ") + format, objs);
		}

		public static string LogErrFormat(string format, params object[] objs) {
			return _LogFormatByColor(AppFormat.Log_ErrorColor, Trns.Get("$Msg.ErrorPrefix,Error: ") + format, objs);
		}

		public static string LogDebugFormat(string format, params object[] objs) {
			if(AppOptions.debugMode) {
				return _LogFormatByColor(AppFormat.Log_DebugColor, Trns.Get("$Msg.DebugPrefix,Debug: ") + format, objs);
			}
			return "[" + Thread.CurrentThread.ManagedThreadId + "] " + string.Format(Trns.Get("$Msg.DebugPrefix,Debug: ") + format, objs);
		}

		/// <summary>
		/// Strips one trailing line break from msg so the exception text follows on the same line.
		/// For example, prefix "Error: ", msg "Open failed\n" and an IOException saying "Denied"
		/// give "Error: Open failed Denied (IOException)\n". The stack trace is added only when
		/// that option is on.
		/// </summary>
		private static string _LogExpWriteByColor(Color color, Exception exp, string prefix, string msg) {
			string text = prefix;
			if(msg != null && msg.Length > 0) {
				if(msg.EndsWith("\r\n")) {
					msg = msg.Substring(0, msg.Length - 2);
				} else if(msg.EndsWith("\n")) {
					msg = msg.Substring(0, msg.Length - 1);
				}
				text = text + msg + " ";
			}
			text = text + exp.Message + " (" + exp.GetType().Name + ")";
			if(!text.EndsWith("\n")) {
				text += "\n";
			}
			if(AppOptions.debugStackTrace) {
				text = text + exp.StackTrace + "\n";
			}
			return _LogWriteByColor(color, text);
		}

		public static string LogDebugExpWrite(Exception exp, string msg = null) {
			return _LogExpWriteByColor(AppFormat.Log_DebugColor, exp, Trns.Get("$Msg.DebugPrefix,Debug: "), msg);
		}

		public static string LogWarnExpWrite(Exception exp, string msg = null) {
			return _LogExpWriteByColor(AppFormat.Log_WarningColor, exp, Trns.Get("$Msg.WarningPrefix,Warning: "), msg);
		}

		public static string LogErrExpWrite(Exception exp, string msg = null) {
			return _LogExpWriteByColor(AppFormat.Log_ErrorColor, exp, Trns.Get("$Msg.ErrorPrefix,Error: "), msg);
		}

		/// <summary>
		/// Works like _LogExpWriteByColor but builds the message from a format and puts the prefix
		/// on last, just before writing. A null format gives only the exception text after the
		/// prefix.
		/// </summary>
		private static string _LogExpFormatByColor(Color color, Exception exp, string prefix, string format, params object[] objs) {
			string text = "";
			if(format != null) {
				text = string.Format(format, objs);
				if(text.EndsWith("\r\n")) {
					text = text.Substring(0, text.Length - 2);
				} else if(text.EndsWith("\n")) {
					text = text.Substring(0, text.Length - 1);
				}
			}
			if(text.Length > 0) {
				text += " ";
			}
			text = text + exp.Message + " (" + exp.GetType().Name + ")";
			if(!text.EndsWith("\n")) {
				text += "\n";
			}
			if(AppOptions.debugStackTrace) {
				text = text + exp.StackTrace + "\n";
			}
			return _LogWriteByColor(color, prefix + text);
		}

		public static string LogDebugExpFormat(Exception exp, string format = null, params object[] objs) {
			return _LogExpFormatByColor(AppFormat.Log_DebugColor, exp, Trns.Get("$Msg.DebugPrefix,Debug: "), format, objs);
		}

		public static string LogWarnExpFormat(Exception exp, string format = null, params object[] objs) {
			return _LogExpFormatByColor(AppFormat.Log_WarningColor, exp, Trns.Get("$Msg.WarningPrefix,Warning: "), format, objs);
		}

		public static string LogErrExpFormat(Exception exp, string format = null, params object[] objs) {
			return _LogExpFormatByColor(AppFormat.Log_ErrorColor, exp, Trns.Get("$Msg.ErrorPrefix,Error: "), format, objs);
		}

		public static void LogClear() {
			// Called off the UI thread, it forwards itself through Invoke. Clearing a RichTextBox
			// also drops its tab stops, so they are set again afterwards.
			if(AppOptions.mainForm.textLog.InvokeRequired) {
				LogClearCallback callback = new LogClearCallback(LogClear);
				AppOptions.mainForm.Invoke(callback, new object[0]);
				return;
			}
			lock(m_logLocker) {
				AppOptions.mainForm.textLog.Clear();
				AppOptions.mainForm.textLog.Refresh();
				AppOptions.mainForm.textLog.SetTabStops(new int[] { 2, 2, 2 });
			}
		}

		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates and lays out the designer controls: the menus, the three nested split containers
		/// that hold the option panel, the list and the log, the context menus and the status bar.
		/// The help submenu Tags hold the "exe|arguments" pairs read by
		/// mainMenuItem_Help_ExternalCommandHelp_Click, and the tool menus start hidden until
		/// MainForm_Shown shows those whose tools were found.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.mainMenu = new System.Windows.Forms.MenuStrip();
			this.mainMenuItem_File = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_File_Open = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_File_OpenFolder = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_File_Separator1 = new System.Windows.Forms.ToolStripSeparator();
			this.mainMenuItem_File_Convert = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_File_Separator2 = new System.Windows.Forms.ToolStripSeparator();
			this.mainMenuItem_File_Exit = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Edit = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Edit_DeleteRows = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Edit_Separator1 = new System.Windows.Forms.ToolStripSeparator();
			this.mainMenuItem_Edit_DeleteDoneRows = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Edit_ClearFileList = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Edit_Separator2 = new System.Windows.Forms.ToolStripSeparator();
			this.mainMenuItem_Edit_SelectAllRows = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Options = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Options_UILang = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Options_Separator1 = new System.Windows.Forms.ToolStripSeparator();
			this.mainMenuItem_Options_GroupingFileList = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Options_ShowLipExists = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Options_Separator2 = new System.Windows.Forms.ToolStripSeparator();
			this.mainMenuItem_Options_WordWrapLog = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Options_Separator3 = new System.Windows.Forms.ToolStripSeparator();
			this.mainMenuItem_Options_ShowStackTrace = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Help = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Help_xwmaEncode = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Help_xwmaEncode_Options = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Help_lame = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Help_lame_General = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Help_lame_Presets = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Help_ffmpeg = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Help_ffmpeg_BasicOptions = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Help_ffmpeg_MoreOptions = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Help_ffmpeg_AllOptions = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Help_ffmpeg_Formats = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Help_ffmpeg_Devices = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Help_ffmpeg_Codecs = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Help_ffmpeg_Decoders = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Help_ffmpeg_Encoders = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Help_ffmpeg_BitStreamFilters = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Help_ffmpeg_Protocols = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Help_ffmpeg_Filters = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Help_ffmpeg_PixelFormats = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Help_ffmpeg_ChannelLayouts = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Help_ffmpeg_SampleFormats = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Help_ffmpeg_Colors = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Help_ffmpeg_HardwareAccelerationMethods = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Help_at3tool = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Help_at3tool_Options = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Help_at9tool = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Help_at9tool_Options = new System.Windows.Forms.ToolStripMenuItem();
			this.mainMenuItem_Help_Separator1 = new System.Windows.Forms.ToolStripSeparator();
			this.mainMenuItem_Help_About = new System.Windows.Forms.ToolStripMenuItem();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.splitContainer2 = new System.Windows.Forms.SplitContainer();
			this.splitContainer3 = new System.Windows.Forms.SplitContainer();
			this.listView1 = new System.Windows.Forms.ListView();
			this.logMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.logMenuItem_Copy = new System.Windows.Forms.ToolStripMenuItem();
			this.logMenuItem_Separator1 = new System.Windows.Forms.ToolStripSeparator();
			this.logMenuItem_ClearAll = new System.Windows.Forms.ToolStripMenuItem();
			this.logMenuItem_Separator2 = new System.Windows.Forms.ToolStripSeparator();
			this.logMenuItem_WordWrap = new System.Windows.Forms.ToolStripMenuItem();
			this.listMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.listMenuItem_OpenFile = new System.Windows.Forms.ToolStripMenuItem();
			this.listMenuItem_OpenFolder = new System.Windows.Forms.ToolStripMenuItem();
			this.listMenuItem_OpenBsaFile = new System.Windows.Forms.ToolStripMenuItem();
			this.listMenuItem_OpenBsaFolder = new System.Windows.Forms.ToolStripMenuItem();
			this.listMenuItem_Separator1 = new System.Windows.Forms.ToolStripSeparator();
			this.listMenuItem_OpenOutputFile = new System.Windows.Forms.ToolStripMenuItem();
			this.listMenuItem_OpenOutputFolder = new System.Windows.Forms.ToolStripMenuItem();
			this.listMenuItem_Separator2 = new System.Windows.Forms.ToolStripSeparator();
			this.listMenuItem_DeleteRows = new System.Windows.Forms.ToolStripMenuItem();
			this.listMenuItem_DeleteDoneRows = new System.Windows.Forms.ToolStripMenuItem();
			this.listMenuItem_ClearFileList = new System.Windows.Forms.ToolStripMenuItem();
			this.listMenuItem_SelectAllRows = new System.Windows.Forms.ToolStripMenuItem();
			this.listMenuItem_Separator3 = new System.Windows.Forms.ToolStripSeparator();
			this.listMenuItem_ShowFileStatus = new System.Windows.Forms.ToolStripMenuItem();
			this.statusBar = new System.Windows.Forms.StatusStrip();
			this.statusBarItem_QueuedLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.statusBarItem_Queued = new System.Windows.Forms.ToolStripStatusLabel();
			this.statusBarItem_DequeuedLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.statusBarItem_Dequeued = new System.Windows.Forms.ToolStripStatusLabel();
			this.statusBarItem_SkippedLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.statusBarItem_Skipped = new System.Windows.Forms.ToolStripStatusLabel();
			this.statusBarItem_ErrorLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.statusBarItem_Error = new System.Windows.Forms.ToolStripStatusLabel();
			this.statusBarItem_DoneLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.statusBarItem_Done = new System.Windows.Forms.ToolStripStatusLabel();
			this.statusBarItem_TotalLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.statusBarItem_Total = new System.Windows.Forms.ToolStripStatusLabel();
			this.statusBarItem_Message = new System.Windows.Forms.ToolStripStatusLabel();
			this.textLog = new AlbeTix.FormEx.RichTextBoxEx();
			this.mainMenu.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
			this.splitContainer3.Panel1.SuspendLayout();
			this.splitContainer3.Panel2.SuspendLayout();
			this.splitContainer3.SuspendLayout();
			this.logMenu.SuspendLayout();
			this.listMenu.SuspendLayout();
			this.statusBar.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu
			// 
			this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mainMenuItem_File,
			this.mainMenuItem_Edit,
			this.mainMenuItem_Options,
			this.mainMenuItem_Help});
			this.mainMenu.Location = new System.Drawing.Point(0, 0);
			this.mainMenu.Name = "mainMenu";
			this.mainMenu.Size = new System.Drawing.Size(1009, 24);
			this.mainMenu.TabIndex = 0;
			this.mainMenu.Text = "mainMenu";
			// 
			// mainMenuItem_File
			// 
			this.mainMenuItem_File.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mainMenuItem_File_Open,
			this.mainMenuItem_File_OpenFolder,
			this.mainMenuItem_File_Separator1,
			this.mainMenuItem_File_Convert,
			this.mainMenuItem_File_Separator2,
			this.mainMenuItem_File_Exit});
			this.mainMenuItem_File.Name = "mainMenuItem_File";
			this.mainMenuItem_File.Size = new System.Drawing.Size(37, 20);
			this.mainMenuItem_File.Text = "&File";
			this.mainMenuItem_File.DropDownOpening += new System.EventHandler(this.mainMenuItem_File_DropDownOpening);
			// 
			// mainMenuItem_File_Open
			// 
			this.mainMenuItem_File_Open.Name = "mainMenuItem_File_Open";
			this.mainMenuItem_File_Open.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
			this.mainMenuItem_File_Open.Size = new System.Drawing.Size(184, 22);
			this.mainMenuItem_File_Open.Text = "&Open...";
			this.mainMenuItem_File_Open.Click += new System.EventHandler(this.mainMenuItem_File_Open_Click);
			// 
			// mainMenuItem_File_OpenFolder
			// 
			this.mainMenuItem_File_OpenFolder.Name = "mainMenuItem_File_OpenFolder";
			this.mainMenuItem_File_OpenFolder.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.L)));
			this.mainMenuItem_File_OpenFolder.Size = new System.Drawing.Size(184, 22);
			this.mainMenuItem_File_OpenFolder.Text = "Open &folder...";
			this.mainMenuItem_File_OpenFolder.Click += new System.EventHandler(this.mainMenuItem_File_OpenFolder_Click);
			// 
			// mainMenuItem_File_Separator1
			// 
			this.mainMenuItem_File_Separator1.Name = "mainMenuItem_File_Separator1";
			this.mainMenuItem_File_Separator1.Size = new System.Drawing.Size(181, 6);
			// 
			// mainMenuItem_File_Convert
			// 
			this.mainMenuItem_File_Convert.Name = "mainMenuItem_File_Convert";
			this.mainMenuItem_File_Convert.ShortcutKeys = System.Windows.Forms.Keys.F5;
			this.mainMenuItem_File_Convert.Size = new System.Drawing.Size(184, 22);
			this.mainMenuItem_File_Convert.Text = "Con&vert";
			this.mainMenuItem_File_Convert.Click += new System.EventHandler(this.mainMenuItem_File_Convert_Click);
			// 
			// mainMenuItem_File_Separator2
			// 
			this.mainMenuItem_File_Separator2.Name = "mainMenuItem_File_Separator2";
			this.mainMenuItem_File_Separator2.Size = new System.Drawing.Size(181, 6);
			// 
			// mainMenuItem_File_Exit
			// 
			this.mainMenuItem_File_Exit.Name = "mainMenuItem_File_Exit";
			this.mainMenuItem_File_Exit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.F4)));
			this.mainMenuItem_File_Exit.Size = new System.Drawing.Size(184, 22);
			this.mainMenuItem_File_Exit.Text = "E&xit";
			this.mainMenuItem_File_Exit.Click += new System.EventHandler(this.mainMenuItem_File_Exit_Click);
			// 
			// mainMenuItem_Edit
			// 
			this.mainMenuItem_Edit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mainMenuItem_Edit_DeleteRows,
			this.mainMenuItem_Edit_Separator1,
			this.mainMenuItem_Edit_DeleteDoneRows,
			this.mainMenuItem_Edit_ClearFileList,
			this.mainMenuItem_Edit_Separator2,
			this.mainMenuItem_Edit_SelectAllRows});
			this.mainMenuItem_Edit.Name = "mainMenuItem_Edit";
			this.mainMenuItem_Edit.Size = new System.Drawing.Size(39, 20);
			this.mainMenuItem_Edit.Text = "&Edit";
			this.mainMenuItem_Edit.DropDownOpening += new System.EventHandler(this.mainMenuItem_Edit_DropDownOpening);
			// 
			// mainMenuItem_Edit_DeleteRows
			// 
			this.mainMenuItem_Edit_DeleteRows.Name = "mainMenuItem_Edit_DeleteRows";
			this.mainMenuItem_Edit_DeleteRows.Size = new System.Drawing.Size(169, 22);
			this.mainMenuItem_Edit_DeleteRows.Text = "&Delete Rows";
			this.mainMenuItem_Edit_DeleteRows.Click += new System.EventHandler(this.mainMenuItem_Edit_DeleteRows_Click);
			// 
			// mainMenuItem_Edit_Separator1
			// 
			this.mainMenuItem_Edit_Separator1.Name = "mainMenuItem_Edit_Separator1";
			this.mainMenuItem_Edit_Separator1.Size = new System.Drawing.Size(166, 6);
			// 
			// mainMenuItem_Edit_DeleteDoneRows
			// 
			this.mainMenuItem_Edit_DeleteDoneRows.Name = "mainMenuItem_Edit_DeleteDoneRows";
			this.mainMenuItem_Edit_DeleteDoneRows.Size = new System.Drawing.Size(169, 22);
			this.mainMenuItem_Edit_DeleteDoneRows.Text = "Delete Do&ne Rows";
			this.mainMenuItem_Edit_DeleteDoneRows.Click += new System.EventHandler(this.mainMenuItem_Edit_DeleteDoneRows_Click);
			// 
			// mainMenuItem_Edit_ClearFileList
			// 
			this.mainMenuItem_Edit_ClearFileList.Name = "mainMenuItem_Edit_ClearFileList";
			this.mainMenuItem_Edit_ClearFileList.Size = new System.Drawing.Size(169, 22);
			this.mainMenuItem_Edit_ClearFileList.Text = "&Clear File &List";
			this.mainMenuItem_Edit_ClearFileList.Click += new System.EventHandler(this.mainMenuItem_Edit_ClearFileList_Click);
			// 
			// mainMenuItem_Edit_Separator2
			// 
			this.mainMenuItem_Edit_Separator2.Name = "mainMenuItem_Edit_Separator2";
			this.mainMenuItem_Edit_Separator2.Size = new System.Drawing.Size(166, 6);
			// 
			// mainMenuItem_Edit_SelectAllRows
			// 
			this.mainMenuItem_Edit_SelectAllRows.Name = "mainMenuItem_Edit_SelectAllRows";
			this.mainMenuItem_Edit_SelectAllRows.Size = new System.Drawing.Size(169, 22);
			this.mainMenuItem_Edit_SelectAllRows.Text = "Select &All Rows";
			this.mainMenuItem_Edit_SelectAllRows.Click += new System.EventHandler(this.mainMenuItem_Edit_SelectAllRows_Click);
			// 
			// mainMenuItem_Options
			// 
			this.mainMenuItem_Options.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mainMenuItem_Options_UILang,
			this.mainMenuItem_Options_Separator1,
			this.mainMenuItem_Options_GroupingFileList,
			this.mainMenuItem_Options_ShowLipExists,
			this.mainMenuItem_Options_Separator2,
			this.mainMenuItem_Options_WordWrapLog,
			this.mainMenuItem_Options_Separator3,
			this.mainMenuItem_Options_ShowStackTrace});
			this.mainMenuItem_Options.Name = "mainMenuItem_Options";
			this.mainMenuItem_Options.Size = new System.Drawing.Size(61, 20);
			this.mainMenuItem_Options.Text = "&Options";
			this.mainMenuItem_Options.DropDownOpening += new System.EventHandler(this.mainMenuItem_Options_DropDownOpening);
			// 
			// mainMenuItem_Options_UILang
			// 
			this.mainMenuItem_Options_UILang.Name = "mainMenuItem_Options_UILang";
			this.mainMenuItem_Options_UILang.Size = new System.Drawing.Size(227, 22);
			this.mainMenuItem_Options_UILang.Text = "&UI Language";
			// 
			// mainMenuItem_Options_Separator1
			// 
			this.mainMenuItem_Options_Separator1.Name = "mainMenuItem_Options_Separator1";
			this.mainMenuItem_Options_Separator1.Size = new System.Drawing.Size(224, 6);
			// 
			// mainMenuItem_Options_GroupingFileList
			// 
			this.mainMenuItem_Options_GroupingFileList.CheckOnClick = true;
			this.mainMenuItem_Options_GroupingFileList.Name = "mainMenuItem_Options_GroupingFileList";
			this.mainMenuItem_Options_GroupingFileList.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.G)));
			this.mainMenuItem_Options_GroupingFileList.Size = new System.Drawing.Size(227, 22);
			this.mainMenuItem_Options_GroupingFileList.Text = "&Grouping the File List";
			this.mainMenuItem_Options_GroupingFileList.Click += new System.EventHandler(this.mainMenuItem_Options_GroupingFileList_Click);
			// 
			// mainMenuItem_Options_ShowLipExists
			// 
			this.mainMenuItem_Options_ShowLipExists.CheckOnClick = true;
			this.mainMenuItem_Options_ShowLipExists.Name = "mainMenuItem_Options_ShowLipExists";
			this.mainMenuItem_Options_ShowLipExists.Size = new System.Drawing.Size(227, 22);
			this.mainMenuItem_Options_ShowLipExists.Text = "Show &Lip file exists";
			this.mainMenuItem_Options_ShowLipExists.Click += new System.EventHandler(this.mainMenuItem_Options_ShowLipExists_Click);
			// 
			// mainMenuItem_Options_Separator2
			// 
			this.mainMenuItem_Options_Separator2.Name = "mainMenuItem_Options_Separator2";
			this.mainMenuItem_Options_Separator2.Size = new System.Drawing.Size(224, 6);
			// 
			// mainMenuItem_Options_WordWrapLog
			// 
			this.mainMenuItem_Options_WordWrapLog.CheckOnClick = true;
			this.mainMenuItem_Options_WordWrapLog.Name = "mainMenuItem_Options_WordWrapLog";
			this.mainMenuItem_Options_WordWrapLog.Size = new System.Drawing.Size(227, 22);
			this.mainMenuItem_Options_WordWrapLog.Text = "&Word wrap log";
			this.mainMenuItem_Options_WordWrapLog.Click += new System.EventHandler(this.mainMenuItem_Options_WordWrapLog_Click);
			// 
			// mainMenuItem_Options_Separator3
			// 
			this.mainMenuItem_Options_Separator3.Name = "mainMenuItem_Options_Separator3";
			this.mainMenuItem_Options_Separator3.Size = new System.Drawing.Size(224, 6);
			// 
			// mainMenuItem_Options_ShowStackTrace
			// 
			this.mainMenuItem_Options_ShowStackTrace.CheckOnClick = true;
			this.mainMenuItem_Options_ShowStackTrace.Name = "mainMenuItem_Options_ShowStackTrace";
			this.mainMenuItem_Options_ShowStackTrace.Size = new System.Drawing.Size(227, 22);
			this.mainMenuItem_Options_ShowStackTrace.Text = "(Debug) Show stack trace";
			this.mainMenuItem_Options_ShowStackTrace.Click += new System.EventHandler(this.mainMenuItem_Options_ShowStackTrace_Click);
			// 
			// mainMenuItem_Help
			// 
			this.mainMenuItem_Help.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mainMenuItem_Help_xwmaEncode,
			this.mainMenuItem_Help_lame,
			this.mainMenuItem_Help_ffmpeg,
			this.mainMenuItem_Help_at3tool,
			this.mainMenuItem_Help_at9tool,
			this.mainMenuItem_Help_Separator1,
			this.mainMenuItem_Help_About});
			this.mainMenuItem_Help.Name = "mainMenuItem_Help";
			this.mainMenuItem_Help.Size = new System.Drawing.Size(44, 20);
			this.mainMenuItem_Help.Text = "&Help";
			this.mainMenuItem_Help.DropDownOpened += new System.EventHandler(this.mainMenuItem_Help_DropDownOpened);
			// 
			// mainMenuItem_Help_xwmaEncode
			// 
			this.mainMenuItem_Help_xwmaEncode.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mainMenuItem_Help_xwmaEncode_Options});
			this.mainMenuItem_Help_xwmaEncode.Name = "mainMenuItem_Help_xwmaEncode";
			this.mainMenuItem_Help_xwmaEncode.Size = new System.Drawing.Size(175, 22);
			this.mainMenuItem_Help_xwmaEncode.Tag = "xWMAEncode.exe|/?";
			this.mainMenuItem_Help_xwmaEncode.Text = "xWMAEncode help";
			this.mainMenuItem_Help_xwmaEncode.Visible = false;
			// 
			// mainMenuItem_Help_xwmaEncode_Options
			// 
			this.mainMenuItem_Help_xwmaEncode_Options.Name = "mainMenuItem_Help_xwmaEncode_Options";
			this.mainMenuItem_Help_xwmaEncode_Options.Size = new System.Drawing.Size(116, 22);
			this.mainMenuItem_Help_xwmaEncode_Options.Tag = "xWMAEncode.exe|/?";
			this.mainMenuItem_Help_xwmaEncode_Options.Text = "Options";
			this.mainMenuItem_Help_xwmaEncode_Options.Click += new System.EventHandler(this.mainMenuItem_Help_ExternalCommandHelp_Click);
			// 
			// mainMenuItem_Help_lame
			// 
			this.mainMenuItem_Help_lame.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mainMenuItem_Help_lame_General,
			this.mainMenuItem_Help_lame_Presets});
			this.mainMenuItem_Help_lame.Name = "mainMenuItem_Help_lame";
			this.mainMenuItem_Help_lame.Size = new System.Drawing.Size(175, 22);
			this.mainMenuItem_Help_lame.Text = "lame help";
			this.mainMenuItem_Help_lame.Visible = false;
			// 
			// mainMenuItem_Help_lame_General
			// 
			this.mainMenuItem_Help_lame_General.Name = "mainMenuItem_Help_lame_General";
			this.mainMenuItem_Help_lame_General.Size = new System.Drawing.Size(114, 22);
			this.mainMenuItem_Help_lame_General.Tag = "lame.exe|--longhelp";
			this.mainMenuItem_Help_lame_General.Text = "General";
			this.mainMenuItem_Help_lame_General.Click += new System.EventHandler(this.mainMenuItem_Help_ExternalCommandHelp_Click);
			// 
			// mainMenuItem_Help_lame_Presets
			// 
			this.mainMenuItem_Help_lame_Presets.Name = "mainMenuItem_Help_lame_Presets";
			this.mainMenuItem_Help_lame_Presets.Size = new System.Drawing.Size(114, 22);
			this.mainMenuItem_Help_lame_Presets.Tag = "lame.exe|--preset help";
			this.mainMenuItem_Help_lame_Presets.Text = "Presets";
			this.mainMenuItem_Help_lame_Presets.Click += new System.EventHandler(this.mainMenuItem_Help_ExternalCommandHelp_Click);
			// 
			// mainMenuItem_Help_ffmpeg
			// 
			this.mainMenuItem_Help_ffmpeg.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mainMenuItem_Help_ffmpeg_BasicOptions,
			this.mainMenuItem_Help_ffmpeg_MoreOptions,
			this.mainMenuItem_Help_ffmpeg_AllOptions,
			this.mainMenuItem_Help_ffmpeg_Formats,
			this.mainMenuItem_Help_ffmpeg_Devices,
			this.mainMenuItem_Help_ffmpeg_Codecs,
			this.mainMenuItem_Help_ffmpeg_Decoders,
			this.mainMenuItem_Help_ffmpeg_Encoders,
			this.mainMenuItem_Help_ffmpeg_BitStreamFilters,
			this.mainMenuItem_Help_ffmpeg_Protocols,
			this.mainMenuItem_Help_ffmpeg_Filters,
			this.mainMenuItem_Help_ffmpeg_PixelFormats,
			this.mainMenuItem_Help_ffmpeg_ChannelLayouts,
			this.mainMenuItem_Help_ffmpeg_SampleFormats,
			this.mainMenuItem_Help_ffmpeg_Colors,
			this.mainMenuItem_Help_ffmpeg_HardwareAccelerationMethods});
			this.mainMenuItem_Help_ffmpeg.Name = "mainMenuItem_Help_ffmpeg";
			this.mainMenuItem_Help_ffmpeg.Size = new System.Drawing.Size(175, 22);
			this.mainMenuItem_Help_ffmpeg.Text = "ffmpeg help";
			this.mainMenuItem_Help_ffmpeg.Visible = false;
			// 
			// mainMenuItem_Help_ffmpeg_BasicOptions
			// 
			this.mainMenuItem_Help_ffmpeg_BasicOptions.Name = "mainMenuItem_Help_ffmpeg_BasicOptions";
			this.mainMenuItem_Help_ffmpeg_BasicOptions.Size = new System.Drawing.Size(241, 22);
			this.mainMenuItem_Help_ffmpeg_BasicOptions.Tag = "ffmpeg.exe|-h";
			this.mainMenuItem_Help_ffmpeg_BasicOptions.Text = "Basic options";
			this.mainMenuItem_Help_ffmpeg_BasicOptions.Click += new System.EventHandler(this.mainMenuItem_Help_ExternalCommandHelp_Click);
			// 
			// mainMenuItem_Help_ffmpeg_MoreOptions
			// 
			this.mainMenuItem_Help_ffmpeg_MoreOptions.Name = "mainMenuItem_Help_ffmpeg_MoreOptions";
			this.mainMenuItem_Help_ffmpeg_MoreOptions.Size = new System.Drawing.Size(241, 22);
			this.mainMenuItem_Help_ffmpeg_MoreOptions.Tag = "ffmpeg.exe|-h long";
			this.mainMenuItem_Help_ffmpeg_MoreOptions.Text = "More options";
			this.mainMenuItem_Help_ffmpeg_MoreOptions.Click += new System.EventHandler(this.mainMenuItem_Help_ExternalCommandHelp_Click);
			// 
			// mainMenuItem_Help_ffmpeg_AllOptions
			// 
			this.mainMenuItem_Help_ffmpeg_AllOptions.Name = "mainMenuItem_Help_ffmpeg_AllOptions";
			this.mainMenuItem_Help_ffmpeg_AllOptions.Size = new System.Drawing.Size(241, 22);
			this.mainMenuItem_Help_ffmpeg_AllOptions.Tag = "ffmpeg.exe|-h full";
			this.mainMenuItem_Help_ffmpeg_AllOptions.Text = "All options";
			this.mainMenuItem_Help_ffmpeg_AllOptions.Click += new System.EventHandler(this.mainMenuItem_Help_ExternalCommandHelp_Click);
			// 
			// mainMenuItem_Help_ffmpeg_Formats
			// 
			this.mainMenuItem_Help_ffmpeg_Formats.Name = "mainMenuItem_Help_ffmpeg_Formats";
			this.mainMenuItem_Help_ffmpeg_Formats.Size = new System.Drawing.Size(241, 22);
			this.mainMenuItem_Help_ffmpeg_Formats.Tag = "ffmpeg.exe|-formats";
			this.mainMenuItem_Help_ffmpeg_Formats.Text = "Formats";
			this.mainMenuItem_Help_ffmpeg_Formats.Click += new System.EventHandler(this.mainMenuItem_Help_ExternalCommandHelp_Click);
			// 
			// mainMenuItem_Help_ffmpeg_Devices
			// 
			this.mainMenuItem_Help_ffmpeg_Devices.Name = "mainMenuItem_Help_ffmpeg_Devices";
			this.mainMenuItem_Help_ffmpeg_Devices.Size = new System.Drawing.Size(241, 22);
			this.mainMenuItem_Help_ffmpeg_Devices.Tag = "ffmpeg.exe|-devices";
			this.mainMenuItem_Help_ffmpeg_Devices.Text = "Devices";
			this.mainMenuItem_Help_ffmpeg_Devices.Click += new System.EventHandler(this.mainMenuItem_Help_ExternalCommandHelp_Click);
			// 
			// mainMenuItem_Help_ffmpeg_Codecs
			// 
			this.mainMenuItem_Help_ffmpeg_Codecs.Name = "mainMenuItem_Help_ffmpeg_Codecs";
			this.mainMenuItem_Help_ffmpeg_Codecs.Size = new System.Drawing.Size(241, 22);
			this.mainMenuItem_Help_ffmpeg_Codecs.Tag = "ffmpeg.exe|-codecs";
			this.mainMenuItem_Help_ffmpeg_Codecs.Text = "Codecs";
			this.mainMenuItem_Help_ffmpeg_Codecs.Click += new System.EventHandler(this.mainMenuItem_Help_ExternalCommandHelp_Click);
			// 
			// mainMenuItem_Help_ffmpeg_Decoders
			// 
			this.mainMenuItem_Help_ffmpeg_Decoders.Name = "mainMenuItem_Help_ffmpeg_Decoders";
			this.mainMenuItem_Help_ffmpeg_Decoders.Size = new System.Drawing.Size(241, 22);
			this.mainMenuItem_Help_ffmpeg_Decoders.Tag = "ffmpeg.exe|-decoders";
			this.mainMenuItem_Help_ffmpeg_Decoders.Text = "Decoders";
			this.mainMenuItem_Help_ffmpeg_Decoders.Click += new System.EventHandler(this.mainMenuItem_Help_ExternalCommandHelp_Click);
			// 
			// mainMenuItem_Help_ffmpeg_Encoders
			// 
			this.mainMenuItem_Help_ffmpeg_Encoders.Name = "mainMenuItem_Help_ffmpeg_Encoders";
			this.mainMenuItem_Help_ffmpeg_Encoders.Size = new System.Drawing.Size(241, 22);
			this.mainMenuItem_Help_ffmpeg_Encoders.Tag = "ffmpeg.exe|-encoders";
			this.mainMenuItem_Help_ffmpeg_Encoders.Text = "Encoders";
			this.mainMenuItem_Help_ffmpeg_Encoders.Click += new System.EventHandler(this.mainMenuItem_Help_ExternalCommandHelp_Click);
			// 
			// mainMenuItem_Help_ffmpeg_BitStreamFilters
			// 
			this.mainMenuItem_Help_ffmpeg_BitStreamFilters.Name = "mainMenuItem_Help_ffmpeg_BitStreamFilters";
			this.mainMenuItem_Help_ffmpeg_BitStreamFilters.Size = new System.Drawing.Size(241, 22);
			this.mainMenuItem_Help_ffmpeg_BitStreamFilters.Tag = "ffmpeg.exe|-bsfs";
			this.mainMenuItem_Help_ffmpeg_BitStreamFilters.Text = "Bit stream filters";
			this.mainMenuItem_Help_ffmpeg_BitStreamFilters.Click += new System.EventHandler(this.mainMenuItem_Help_ExternalCommandHelp_Click);
			// 
			// mainMenuItem_Help_ffmpeg_Protocols
			// 
			this.mainMenuItem_Help_ffmpeg_Protocols.Name = "mainMenuItem_Help_ffmpeg_Protocols";
			this.mainMenuItem_Help_ffmpeg_Protocols.Size = new System.Drawing.Size(241, 22);
			this.mainMenuItem_Help_ffmpeg_Protocols.Tag = "ffmpeg.exe|-protocols";
			this.mainMenuItem_Help_ffmpeg_Protocols.Text = "Protocols";
			this.mainMenuItem_Help_ffmpeg_Protocols.Click += new System.EventHandler(this.mainMenuItem_Help_ExternalCommandHelp_Click);
			// 
			// mainMenuItem_Help_ffmpeg_Filters
			// 
			this.mainMenuItem_Help_ffmpeg_Filters.Name = "mainMenuItem_Help_ffmpeg_Filters";
			this.mainMenuItem_Help_ffmpeg_Filters.Size = new System.Drawing.Size(241, 22);
			this.mainMenuItem_Help_ffmpeg_Filters.Tag = "ffmpeg.exe|-filters";
			this.mainMenuItem_Help_ffmpeg_Filters.Text = "Filters";
			this.mainMenuItem_Help_ffmpeg_Filters.Click += new System.EventHandler(this.mainMenuItem_Help_ExternalCommandHelp_Click);
			// 
			// mainMenuItem_Help_ffmpeg_PixelFormats
			// 
			this.mainMenuItem_Help_ffmpeg_PixelFormats.Name = "mainMenuItem_Help_ffmpeg_PixelFormats";
			this.mainMenuItem_Help_ffmpeg_PixelFormats.Size = new System.Drawing.Size(241, 22);
			this.mainMenuItem_Help_ffmpeg_PixelFormats.Tag = "ffmpeg.exe|-pix_fmts";
			this.mainMenuItem_Help_ffmpeg_PixelFormats.Text = "Pixel formats";
			this.mainMenuItem_Help_ffmpeg_PixelFormats.Click += new System.EventHandler(this.mainMenuItem_Help_ExternalCommandHelp_Click);
			// 
			// mainMenuItem_Help_ffmpeg_ChannelLayouts
			// 
			this.mainMenuItem_Help_ffmpeg_ChannelLayouts.Name = "mainMenuItem_Help_ffmpeg_ChannelLayouts";
			this.mainMenuItem_Help_ffmpeg_ChannelLayouts.Size = new System.Drawing.Size(241, 22);
			this.mainMenuItem_Help_ffmpeg_ChannelLayouts.Tag = "ffmpeg.exe|-layouts";
			this.mainMenuItem_Help_ffmpeg_ChannelLayouts.Text = "Channel layouts";
			this.mainMenuItem_Help_ffmpeg_ChannelLayouts.Click += new System.EventHandler(this.mainMenuItem_Help_ExternalCommandHelp_Click);
			// 
			// mainMenuItem_Help_ffmpeg_SampleFormats
			// 
			this.mainMenuItem_Help_ffmpeg_SampleFormats.Name = "mainMenuItem_Help_ffmpeg_SampleFormats";
			this.mainMenuItem_Help_ffmpeg_SampleFormats.Size = new System.Drawing.Size(241, 22);
			this.mainMenuItem_Help_ffmpeg_SampleFormats.Tag = "ffmpeg.exe|-sample_fmts";
			this.mainMenuItem_Help_ffmpeg_SampleFormats.Text = "Sample formats";
			this.mainMenuItem_Help_ffmpeg_SampleFormats.Click += new System.EventHandler(this.mainMenuItem_Help_ExternalCommandHelp_Click);
			// 
			// mainMenuItem_Help_ffmpeg_Colors
			// 
			this.mainMenuItem_Help_ffmpeg_Colors.Name = "mainMenuItem_Help_ffmpeg_Colors";
			this.mainMenuItem_Help_ffmpeg_Colors.Size = new System.Drawing.Size(241, 22);
			this.mainMenuItem_Help_ffmpeg_Colors.Tag = "ffmpeg.exe|-colors";
			this.mainMenuItem_Help_ffmpeg_Colors.Text = "Colors";
			this.mainMenuItem_Help_ffmpeg_Colors.Click += new System.EventHandler(this.mainMenuItem_Help_ExternalCommandHelp_Click);
			// 
			// mainMenuItem_Help_ffmpeg_HardwareAccelerationMethods
			// 
			this.mainMenuItem_Help_ffmpeg_HardwareAccelerationMethods.Name = "mainMenuItem_Help_ffmpeg_HardwareAccelerationMethods";
			this.mainMenuItem_Help_ffmpeg_HardwareAccelerationMethods.Size = new System.Drawing.Size(241, 22);
			this.mainMenuItem_Help_ffmpeg_HardwareAccelerationMethods.Tag = "ffmpeg.exe|-hwaccels";
			this.mainMenuItem_Help_ffmpeg_HardwareAccelerationMethods.Text = "Hardware acceleration methods";
			this.mainMenuItem_Help_ffmpeg_HardwareAccelerationMethods.Click += new System.EventHandler(this.mainMenuItem_Help_ExternalCommandHelp_Click);
			// 
			// mainMenuItem_Help_at3tool
			// 
			this.mainMenuItem_Help_at3tool.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mainMenuItem_Help_at3tool_Options});
			this.mainMenuItem_Help_at3tool.Name = "mainMenuItem_Help_at3tool";
			this.mainMenuItem_Help_at3tool.Size = new System.Drawing.Size(175, 22);
			this.mainMenuItem_Help_at3tool.Tag = "";
			this.mainMenuItem_Help_at3tool.Text = "at3tool help";
			this.mainMenuItem_Help_at3tool.Visible = false;
			// 
			// mainMenuItem_Help_at3tool_Options
			// 
			this.mainMenuItem_Help_at3tool_Options.Name = "mainMenuItem_Help_at3tool_Options";
			this.mainMenuItem_Help_at3tool_Options.Size = new System.Drawing.Size(116, 22);
			this.mainMenuItem_Help_at3tool_Options.Tag = "PS3_at3tool.exe|";
			this.mainMenuItem_Help_at3tool_Options.Text = "&Options";
			this.mainMenuItem_Help_at3tool_Options.Click += new System.EventHandler(this.mainMenuItem_Help_ExternalCommandHelp_Click);
			// 
			// mainMenuItem_Help_at9tool
			// 
			this.mainMenuItem_Help_at9tool.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mainMenuItem_Help_at9tool_Options});
			this.mainMenuItem_Help_at9tool.Name = "mainMenuItem_Help_at9tool";
			this.mainMenuItem_Help_at9tool.Size = new System.Drawing.Size(175, 22);
			this.mainMenuItem_Help_at9tool.Tag = "";
			this.mainMenuItem_Help_at9tool.Text = "at9tool help";
			this.mainMenuItem_Help_at9tool.Visible = false;
			// 
			// mainMenuItem_Help_at9tool_Options
			// 
			this.mainMenuItem_Help_at9tool_Options.Name = "mainMenuItem_Help_at9tool_Options";
			this.mainMenuItem_Help_at9tool_Options.Size = new System.Drawing.Size(116, 22);
			this.mainMenuItem_Help_at9tool_Options.Tag = "PS4_at9tool.exe|";
			this.mainMenuItem_Help_at9tool_Options.Text = "&Options";
			this.mainMenuItem_Help_at9tool_Options.Click += new System.EventHandler(this.mainMenuItem_Help_ExternalCommandHelp_Click);
			// 
			// mainMenuItem_Help_Separator1
			// 
			this.mainMenuItem_Help_Separator1.Name = "mainMenuItem_Help_Separator1";
			this.mainMenuItem_Help_Separator1.Size = new System.Drawing.Size(172, 6);
			this.mainMenuItem_Help_Separator1.Visible = false;
			// 
			// mainMenuItem_Help_About
			// 
			this.mainMenuItem_Help_About.Name = "mainMenuItem_Help_About";
			this.mainMenuItem_Help_About.Size = new System.Drawing.Size(175, 22);
			this.mainMenuItem_Help_About.Text = "&About...";
			this.mainMenuItem_Help_About.Click += new System.EventHandler(this.mainMenuItem_Help_About_Click);
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer1.ImeMode = System.Windows.Forms.ImeMode.On;
			this.splitContainer1.Location = new System.Drawing.Point(0, 24);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.splitContainer1.Panel1Collapsed = true;
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
			this.splitContainer1.Size = new System.Drawing.Size(1009, 541);
			this.splitContainer1.SplitterDistance = 25;
			this.splitContainer1.SplitterWidth = 5;
			this.splitContainer1.TabIndex = 2;
			// 
			// splitContainer2
			// 
			this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer2.Location = new System.Drawing.Point(0, 0);
			this.splitContainer2.Name = "splitContainer2";
			// 
			// splitContainer2.Panel1
			// 
			this.splitContainer2.Panel1.BackColor = System.Drawing.SystemColors.Control;
			// 
			// splitContainer2.Panel2
			// 
			this.splitContainer2.Panel2.Controls.Add(this.splitContainer3);
			this.splitContainer2.Size = new System.Drawing.Size(1009, 541);
			this.splitContainer2.SplitterDistance = 89;
			this.splitContainer2.TabIndex = 0;
			this.splitContainer2.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer2_SplitterMoved);
			// 
			// splitContainer3
			// 
			this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer3.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.splitContainer3.Location = new System.Drawing.Point(0, 0);
			this.splitContainer3.Name = "splitContainer3";
			this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer3.Panel1
			// 
			this.splitContainer3.Panel1.Controls.Add(this.listView1);
			// 
			// splitContainer3.Panel2
			// 
			this.splitContainer3.Panel2.Controls.Add(this.textLog);
			this.splitContainer3.Size = new System.Drawing.Size(916, 541);
			this.splitContainer3.SplitterDistance = 484;
			this.splitContainer3.TabIndex = 1;
			// 
			// listView1
			// 
			this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listView1.Location = new System.Drawing.Point(0, 0);
			this.listView1.Name = "listView1";
			this.listView1.OwnerDraw = true;
			this.listView1.Size = new System.Drawing.Size(916, 484);
			this.listView1.TabIndex = 0;
			this.listView1.UseCompatibleStateImageBehavior = false;
			this.listView1.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView1_ColumnClick);
			this.listView1.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.listView1_ColumnWidthChanged);
			this.listView1.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.listView1_DrawColumnHeader);
			this.listView1.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.listView1_DrawSubItem);
			this.listView1.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listView1_ItemCheck);
			this.listView1.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listView1_ItemChecked);
			this.listView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listView1_KeyDown);
			this.listView1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseClick);
			this.listView1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseDoubleClick);
			this.listView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseDown);
			this.listView1.MouseLeave += new System.EventHandler(this.listView1_MouseLeave);
			this.listView1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseMove);
			this.listView1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseUp);
			// 
			// logMenu
			// 
			this.logMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.logMenuItem_Copy,
			this.logMenuItem_Separator1,
			this.logMenuItem_ClearAll,
			this.logMenuItem_Separator2,
			this.logMenuItem_WordWrap});
			this.logMenu.Name = "logMenu";
			this.logMenu.Size = new System.Drawing.Size(133, 82);
			this.logMenu.Opening += new System.ComponentModel.CancelEventHandler(this.logMenu_Opening);
			// 
			// logMenuItem_Copy
			// 
			this.logMenuItem_Copy.Name = "logMenuItem_Copy";
			this.logMenuItem_Copy.Size = new System.Drawing.Size(132, 22);
			this.logMenuItem_Copy.Text = "&Copy";
			this.logMenuItem_Copy.Click += new System.EventHandler(this.logMenuItem_Copy_Click);
			// 
			// logMenuItem_Separator1
			// 
			this.logMenuItem_Separator1.Name = "logMenuItem_Separator1";
			this.logMenuItem_Separator1.Size = new System.Drawing.Size(129, 6);
			// 
			// logMenuItem_ClearAll
			// 
			this.logMenuItem_ClearAll.Name = "logMenuItem_ClearAll";
			this.logMenuItem_ClearAll.Size = new System.Drawing.Size(132, 22);
			this.logMenuItem_ClearAll.Text = "Clear A&ll";
			this.logMenuItem_ClearAll.Click += new System.EventHandler(this.logMenuItem_ClearAll_Click);
			// 
			// logMenuItem_Separator2
			// 
			this.logMenuItem_Separator2.Name = "logMenuItem_Separator2";
			this.logMenuItem_Separator2.Size = new System.Drawing.Size(129, 6);
			// 
			// logMenuItem_WordWrap
			// 
			this.logMenuItem_WordWrap.CheckOnClick = true;
			this.logMenuItem_WordWrap.Name = "logMenuItem_WordWrap";
			this.logMenuItem_WordWrap.Size = new System.Drawing.Size(132, 22);
			this.logMenuItem_WordWrap.Text = "&Word wrap";
			this.logMenuItem_WordWrap.Click += new System.EventHandler(this.logMenuItem_WordWrap_Click);
			// 
			// listMenu
			// 
			this.listMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.listMenuItem_OpenFile,
			this.listMenuItem_OpenFolder,
			this.listMenuItem_OpenBsaFile,
			this.listMenuItem_OpenBsaFolder,
			this.listMenuItem_Separator1,
			this.listMenuItem_OpenOutputFile,
			this.listMenuItem_OpenOutputFolder,
			this.listMenuItem_Separator2,
			this.listMenuItem_DeleteRows,
			this.listMenuItem_DeleteDoneRows,
			this.listMenuItem_ClearFileList,
			this.listMenuItem_SelectAllRows,
			this.listMenuItem_Separator3,
			this.listMenuItem_ShowFileStatus});
			this.listMenu.Name = "listMenu";
			this.listMenu.Size = new System.Drawing.Size(192, 264);
			this.listMenu.Opening += new System.ComponentModel.CancelEventHandler(this.listMenu_Opening);
			// 
			// listMenuItem_OpenFile
			// 
			this.listMenuItem_OpenFile.Name = "listMenuItem_OpenFile";
			this.listMenuItem_OpenFile.Size = new System.Drawing.Size(191, 22);
			this.listMenuItem_OpenFile.Text = "Open file";
			this.listMenuItem_OpenFile.Click += new System.EventHandler(this.listMenuItem_OpenFile_Click);
			// 
			// listMenuItem_OpenFolder
			// 
			this.listMenuItem_OpenFolder.Name = "listMenuItem_OpenFolder";
			this.listMenuItem_OpenFolder.Size = new System.Drawing.Size(191, 22);
			this.listMenuItem_OpenFolder.Text = "Open folder";
			this.listMenuItem_OpenFolder.Click += new System.EventHandler(this.listMenuItem_OpenFolder_Click);
			// 
			// listMenuItem_OpenBsaFile
			// 
			this.listMenuItem_OpenBsaFile.Name = "listMenuItem_OpenBsaFile";
			this.listMenuItem_OpenBsaFile.Size = new System.Drawing.Size(191, 22);
			this.listMenuItem_OpenBsaFile.Text = "Open bsa file";
			this.listMenuItem_OpenBsaFile.Click += new System.EventHandler(this.listMenuItem_OpenBsaFile_Click);
			// 
			// listMenuItem_OpenBsaFolder
			// 
			this.listMenuItem_OpenBsaFolder.Name = "listMenuItem_OpenBsaFolder";
			this.listMenuItem_OpenBsaFolder.Size = new System.Drawing.Size(191, 22);
			this.listMenuItem_OpenBsaFolder.Text = "Open bsa folder";
			this.listMenuItem_OpenBsaFolder.Click += new System.EventHandler(this.listMenuItem_OpenBsaFolder_Click);
			// 
			// listMenuItem_Separator1
			// 
			this.listMenuItem_Separator1.Name = "listMenuItem_Separator1";
			this.listMenuItem_Separator1.Size = new System.Drawing.Size(188, 6);
			// 
			// listMenuItem_OpenOutputFile
			// 
			this.listMenuItem_OpenOutputFile.Name = "listMenuItem_OpenOutputFile";
			this.listMenuItem_OpenOutputFile.Size = new System.Drawing.Size(191, 22);
			this.listMenuItem_OpenOutputFile.Text = "Open output file";
			this.listMenuItem_OpenOutputFile.Click += new System.EventHandler(this.listMenuItem_OpenOutputFile_Click);
			// 
			// listMenuItem_OpenOutputFolder
			// 
			this.listMenuItem_OpenOutputFolder.Name = "listMenuItem_OpenOutputFolder";
			this.listMenuItem_OpenOutputFolder.Size = new System.Drawing.Size(191, 22);
			this.listMenuItem_OpenOutputFolder.Text = "Open output folder";
			this.listMenuItem_OpenOutputFolder.Click += new System.EventHandler(this.listMenuItem_OpenOutputFolder_Click);
			// 
			// listMenuItem_Separator2
			// 
			this.listMenuItem_Separator2.Name = "listMenuItem_Separator2";
			this.listMenuItem_Separator2.Size = new System.Drawing.Size(188, 6);
			// 
			// listMenuItem_DeleteRows
			// 
			this.listMenuItem_DeleteRows.Name = "listMenuItem_DeleteRows";
			this.listMenuItem_DeleteRows.Size = new System.Drawing.Size(191, 22);
			this.listMenuItem_DeleteRows.Text = "Delete selected rows";
			this.listMenuItem_DeleteRows.Click += new System.EventHandler(this.listMenuItem_DeleteRows_Click);
			// 
			// listMenuItem_DeleteDoneRows
			// 
			this.listMenuItem_DeleteDoneRows.Name = "listMenuItem_DeleteDoneRows";
			this.listMenuItem_DeleteDoneRows.Size = new System.Drawing.Size(191, 22);
			this.listMenuItem_DeleteDoneRows.Text = "Delete converted rows";
			this.listMenuItem_DeleteDoneRows.Click += new System.EventHandler(this.listMenuItem_DeleteDoneRows_Click);
			// 
			// listMenuItem_ClearFileList
			// 
			this.listMenuItem_ClearFileList.Name = "listMenuItem_ClearFileList";
			this.listMenuItem_ClearFileList.Size = new System.Drawing.Size(191, 22);
			this.listMenuItem_ClearFileList.Text = "Clear file list";
			this.listMenuItem_ClearFileList.Click += new System.EventHandler(this.listMenuItem_ClearFileList_Click);
			// 
			// listMenuItem_SelectAllRows
			// 
			this.listMenuItem_SelectAllRows.Name = "listMenuItem_SelectAllRows";
			this.listMenuItem_SelectAllRows.Size = new System.Drawing.Size(191, 22);
			this.listMenuItem_SelectAllRows.Text = "Select all rows";
			this.listMenuItem_SelectAllRows.Click += new System.EventHandler(this.listMenuItem_SelectAllRows_Click);
			// 
			// listMenuItem_Separator3
			// 
			this.listMenuItem_Separator3.Name = "listMenuItem_Separator3";
			this.listMenuItem_Separator3.Size = new System.Drawing.Size(188, 6);
			// 
			// listMenuItem_ShowFileStatus
			// 
			this.listMenuItem_ShowFileStatus.Name = "listMenuItem_ShowFileStatus";
			this.listMenuItem_ShowFileStatus.Size = new System.Drawing.Size(191, 22);
			this.listMenuItem_ShowFileStatus.Text = "Show file status...";
			this.listMenuItem_ShowFileStatus.Click += new System.EventHandler(this.listMenuItem_ShowFileStatus_Click);
			// 
			// statusBar
			// 
			this.statusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.statusBarItem_QueuedLabel,
			this.statusBarItem_Queued,
			this.statusBarItem_DequeuedLabel,
			this.statusBarItem_Dequeued,
			this.statusBarItem_SkippedLabel,
			this.statusBarItem_Skipped,
			this.statusBarItem_ErrorLabel,
			this.statusBarItem_Error,
			this.statusBarItem_DoneLabel,
			this.statusBarItem_Done,
			this.statusBarItem_TotalLabel,
			this.statusBarItem_Total,
			this.statusBarItem_Message});
			this.statusBar.Location = new System.Drawing.Point(0, 565);
			this.statusBar.Name = "statusBar";
			this.statusBar.ShowItemToolTips = true;
			this.statusBar.Size = new System.Drawing.Size(1009, 22);
			this.statusBar.TabIndex = 4;
			this.statusBar.Text = "statusBar";
			// 
			// statusBarItem_QueuedLabel
			// 
			this.statusBarItem_QueuedLabel.AutoToolTip = true;
			this.statusBarItem_QueuedLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.statusBarItem_QueuedLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.statusBarItem_QueuedLabel.IsLink = true;
			this.statusBarItem_QueuedLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.statusBarItem_QueuedLabel.Margin = new System.Windows.Forms.Padding(0, 5, 0, 1);
			this.statusBarItem_QueuedLabel.Name = "statusBarItem_QueuedLabel";
			this.statusBarItem_QueuedLabel.Size = new System.Drawing.Size(52, 16);
			this.statusBarItem_QueuedLabel.Text = "Queued:";
			this.statusBarItem_QueuedLabel.Click += new System.EventHandler(this.statusBarItem_QueuedLabel_DoubleClick);
			// 
			// statusBarItem_Queued
			// 
			this.statusBarItem_Queued.AutoToolTip = true;
			this.statusBarItem_Queued.Margin = new System.Windows.Forms.Padding(0, 5, 0, 1);
			this.statusBarItem_Queued.Name = "statusBarItem_Queued";
			this.statusBarItem_Queued.Size = new System.Drawing.Size(13, 16);
			this.statusBarItem_Queued.Text = "0";
			this.statusBarItem_Queued.Click += new System.EventHandler(this.statusBarItem_QueuedLabel_DoubleClick);
			// 
			// statusBarItem_DequeuedLabel
			// 
			this.statusBarItem_DequeuedLabel.AutoToolTip = true;
			this.statusBarItem_DequeuedLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.statusBarItem_DequeuedLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.statusBarItem_DequeuedLabel.IsLink = true;
			this.statusBarItem_DequeuedLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.statusBarItem_DequeuedLabel.Margin = new System.Windows.Forms.Padding(8, 5, 0, 1);
			this.statusBarItem_DequeuedLabel.Name = "statusBarItem_DequeuedLabel";
			this.statusBarItem_DequeuedLabel.Size = new System.Drawing.Size(64, 16);
			this.statusBarItem_DequeuedLabel.Text = "Dequeued:";
			this.statusBarItem_DequeuedLabel.Click += new System.EventHandler(this.statusBarItem_DequeuedLabel_DoubleClick);
			// 
			// statusBarItem_Dequeued
			// 
			this.statusBarItem_Dequeued.AutoToolTip = true;
			this.statusBarItem_Dequeued.Margin = new System.Windows.Forms.Padding(0, 5, 0, 1);
			this.statusBarItem_Dequeued.Name = "statusBarItem_Dequeued";
			this.statusBarItem_Dequeued.Size = new System.Drawing.Size(13, 16);
			this.statusBarItem_Dequeued.Text = "0";
			this.statusBarItem_Dequeued.Click += new System.EventHandler(this.statusBarItem_DequeuedLabel_DoubleClick);
			// 
			// statusBarItem_SkippedLabel
			// 
			this.statusBarItem_SkippedLabel.AutoToolTip = true;
			this.statusBarItem_SkippedLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.statusBarItem_SkippedLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.statusBarItem_SkippedLabel.IsLink = true;
			this.statusBarItem_SkippedLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.statusBarItem_SkippedLabel.Margin = new System.Windows.Forms.Padding(8, 5, 0, 1);
			this.statusBarItem_SkippedLabel.Name = "statusBarItem_SkippedLabel";
			this.statusBarItem_SkippedLabel.Size = new System.Drawing.Size(52, 16);
			this.statusBarItem_SkippedLabel.Text = "Skipped:";
			this.statusBarItem_SkippedLabel.Click += new System.EventHandler(this.statusBarItem_SkippedLabel_DoubleClick);
			// 
			// statusBarItem_Skipped
			// 
			this.statusBarItem_Skipped.AutoToolTip = true;
			this.statusBarItem_Skipped.Margin = new System.Windows.Forms.Padding(0, 5, 0, 1);
			this.statusBarItem_Skipped.Name = "statusBarItem_Skipped";
			this.statusBarItem_Skipped.Size = new System.Drawing.Size(13, 16);
			this.statusBarItem_Skipped.Text = "0";
			this.statusBarItem_Skipped.Click += new System.EventHandler(this.statusBarItem_SkippedLabel_DoubleClick);
			// 
			// statusBarItem_ErrorLabel
			// 
			this.statusBarItem_ErrorLabel.AutoToolTip = true;
			this.statusBarItem_ErrorLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.statusBarItem_ErrorLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.statusBarItem_ErrorLabel.IsLink = true;
			this.statusBarItem_ErrorLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.statusBarItem_ErrorLabel.Margin = new System.Windows.Forms.Padding(8, 5, 0, 1);
			this.statusBarItem_ErrorLabel.Name = "statusBarItem_ErrorLabel";
			this.statusBarItem_ErrorLabel.Size = new System.Drawing.Size(35, 16);
			this.statusBarItem_ErrorLabel.Text = "Error:";
			this.statusBarItem_ErrorLabel.Click += new System.EventHandler(this.statusBarItem_ErrorLabel_DoubleClick);
			// 
			// statusBarItem_Error
			// 
			this.statusBarItem_Error.AutoToolTip = true;
			this.statusBarItem_Error.Margin = new System.Windows.Forms.Padding(0, 5, 0, 1);
			this.statusBarItem_Error.Name = "statusBarItem_Error";
			this.statusBarItem_Error.Size = new System.Drawing.Size(13, 16);
			this.statusBarItem_Error.Text = "0";
			this.statusBarItem_Error.Click += new System.EventHandler(this.statusBarItem_ErrorLabel_DoubleClick);
			// 
			// statusBarItem_DoneLabel
			// 
			this.statusBarItem_DoneLabel.AutoToolTip = true;
			this.statusBarItem_DoneLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.statusBarItem_DoneLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.statusBarItem_DoneLabel.IsLink = true;
			this.statusBarItem_DoneLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.statusBarItem_DoneLabel.Margin = new System.Windows.Forms.Padding(8, 5, 0, 1);
			this.statusBarItem_DoneLabel.Name = "statusBarItem_DoneLabel";
			this.statusBarItem_DoneLabel.Size = new System.Drawing.Size(38, 16);
			this.statusBarItem_DoneLabel.Text = "Done:";
			this.statusBarItem_DoneLabel.Click += new System.EventHandler(this.statusBarItem_DoneLabel_DoubleClick);
			// 
			// statusBarItem_Done
			// 
			this.statusBarItem_Done.AutoToolTip = true;
			this.statusBarItem_Done.Margin = new System.Windows.Forms.Padding(0, 5, 0, 1);
			this.statusBarItem_Done.Name = "statusBarItem_Done";
			this.statusBarItem_Done.Size = new System.Drawing.Size(13, 16);
			this.statusBarItem_Done.Text = "0";
			this.statusBarItem_Done.Click += new System.EventHandler(this.statusBarItem_DoneLabel_DoubleClick);
			// 
			// statusBarItem_TotalLabel
			// 
			this.statusBarItem_TotalLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.statusBarItem_TotalLabel.Margin = new System.Windows.Forms.Padding(10, 5, 0, 1);
			this.statusBarItem_TotalLabel.Name = "statusBarItem_TotalLabel";
			this.statusBarItem_TotalLabel.Size = new System.Drawing.Size(35, 16);
			this.statusBarItem_TotalLabel.Text = "Total:";
			// 
			// statusBarItem_Total
			// 
			this.statusBarItem_Total.Margin = new System.Windows.Forms.Padding(0, 5, 0, 1);
			this.statusBarItem_Total.Name = "statusBarItem_Total";
			this.statusBarItem_Total.Size = new System.Drawing.Size(13, 16);
			this.statusBarItem_Total.Text = "0";
			// 
			// statusBarItem_Message
			// 
			this.statusBarItem_Message.AutoToolTip = true;
			this.statusBarItem_Message.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.statusBarItem_Message.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
			this.statusBarItem_Message.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.statusBarItem_Message.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.statusBarItem_Message.Margin = new System.Windows.Forms.Padding(10, 5, 0, 1);
			this.statusBarItem_Message.Name = "statusBarItem_Message";
			this.statusBarItem_Message.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.statusBarItem_Message.Size = new System.Drawing.Size(588, 16);
			this.statusBarItem_Message.Spring = true;
			this.statusBarItem_Message.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textLog
			// 
			this.textLog.BackColor = System.Drawing.SystemColors.Window;
			this.textLog.ContextMenuStrip = this.logMenu;
			this.textLog.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textLog.Location = new System.Drawing.Point(0, 0);
			this.textLog.Name = "textLog";
			this.textLog.ReadOnly = true;
			this.textLog.Size = new System.Drawing.Size(916, 53);
			this.textLog.TabIndex = 5;
			this.textLog.Text = "";
			this.textLog.WordWrap = false;
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1009, 587);
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.mainMenu);
			this.Controls.Add(this.statusBar);
			this.DoubleBuffered = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.mainMenu;
			this.MinimumSize = new System.Drawing.Size(500, 300);
			this.Name = "MainForm";
			this.Text = "MainForm";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.Shown += new System.EventHandler(this.MainForm_Shown);
			this.Resize += new System.EventHandler(this.MainForm_Resize);
			this.mainMenu.ResumeLayout(false);
			this.mainMenu.PerformLayout();
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.splitContainer2.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
			this.splitContainer2.ResumeLayout(false);
			this.splitContainer3.Panel1.ResumeLayout(false);
			this.splitContainer3.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
			this.splitContainer3.ResumeLayout(false);
			this.logMenu.ResumeLayout(false);
			this.listMenu.ResumeLayout(false);
			this.statusBar.ResumeLayout(false);
			this.statusBar.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		/// <summary>
		/// Designer container for components, disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MenuStrip mainMenu;
		private System.Windows.Forms.ToolStripMenuItem mainMenuItem_File;
		private System.Windows.Forms.ToolStripMenuItem mainMenuItem_Edit;
		private System.Windows.Forms.ToolStripMenuItem mainMenuItem_Help;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.ToolStripMenuItem mainMenuItem_File_Open;
		private System.Windows.Forms.ToolStripSeparator mainMenuItem_File_Separator1;
		private System.Windows.Forms.ToolStripMenuItem mainMenuItem_File_Exit;
		private System.Windows.Forms.ToolStripMenuItem mainMenuItem_Help_About;
		private System.Windows.Forms.StatusStrip statusBar;
		private System.Windows.Forms.ToolStripStatusLabel statusBarItem_TotalLabel;
		private System.Windows.Forms.ToolStripStatusLabel statusBarItem_Total;
		private System.Windows.Forms.ToolStripStatusLabel statusBarItem_QueuedLabel;
		private System.Windows.Forms.ToolStripStatusLabel statusBarItem_Queued;
		private System.Windows.Forms.ContextMenuStrip logMenu;
		private System.Windows.Forms.ToolStripMenuItem logMenuItem_Copy;
		private System.Windows.Forms.ToolStripSeparator logMenuItem_Separator1;
		private System.Windows.Forms.ToolStripMenuItem logMenuItem_ClearAll;
		private System.Windows.Forms.ToolStripMenuItem mainMenuItem_Options;
		private System.Windows.Forms.ToolStripMenuItem mainMenuItem_Options_UILang;
		private System.Windows.Forms.ToolStripSeparator mainMenuItem_Options_Separator1;
		private SplitContainer splitContainer2;
		private ToolStripStatusLabel statusBarItem_DequeuedLabel;
		private ToolStripStatusLabel statusBarItem_Dequeued;
		private ToolStripStatusLabel statusBarItem_SkippedLabel;
		private ToolStripStatusLabel statusBarItem_Skipped;
		private ToolStripStatusLabel statusBarItem_ErrorLabel;
		private ToolStripStatusLabel statusBarItem_Error;
		private ToolStripStatusLabel statusBarItem_DoneLabel;
		private ToolStripStatusLabel statusBarItem_Done;
		private ToolStripMenuItem mainMenuItem_Edit_DeleteRows;
		private ToolStripSeparator mainMenuItem_Edit_Separator1;
		private ToolStripMenuItem mainMenuItem_Edit_SelectAllRows;
		private ToolStripMenuItem mainMenuItem_Options_GroupingFileList;
		private ToolStripMenuItem mainMenuItem_Edit_DeleteDoneRows;
		private ToolStripMenuItem mainMenuItem_Edit_ClearFileList;
		private ToolStripSeparator mainMenuItem_Edit_Separator2;
		private SplitContainer splitContainer3;
		/// <summary>
		/// OwnerDraw is set on this list, so all cell drawing comes from listView1_DrawSubItem.
		/// </summary>
		private ListView listView1;
		/// <summary>
		/// The log box, written only through the static Log* methods, which reach it through
		/// AppOptions.mainForm.
		/// </summary>
		private RichTextBoxEx textLog;
		private ToolStripStatusLabel statusBarItem_Message;
		private ToolStripMenuItem mainMenuItem_File_Convert;
		private ToolStripSeparator mainMenuItem_File_Separator2;
		private ToolStripMenuItem mainMenuItem_Options_ShowLipExists;
		private ToolStripSeparator mainMenuItem_Options_Separator2;
		private ToolStripMenuItem mainMenuItem_Options_WordWrapLog;
		private ToolStripSeparator logMenuItem_Separator2;
		private ToolStripMenuItem logMenuItem_WordWrap;
		private ToolStripMenuItem mainMenuItem_File_OpenFolder;
		private ToolStripSeparator mainMenuItem_Help_Separator1;
		private ToolStripMenuItem mainMenuItem_Help_xwmaEncode;
		private ToolStripMenuItem mainMenuItem_Help_ffmpeg;
		private ToolStripMenuItem mainMenuItem_Help_ffmpeg_BasicOptions;
		private ToolStripMenuItem mainMenuItem_Help_lame;
		private ToolStripMenuItem mainMenuItem_Help_ffmpeg_Formats;
		private ToolStripMenuItem mainMenuItem_Help_ffmpeg_Devices;
		private ToolStripMenuItem mainMenuItem_Help_ffmpeg_Codecs;
		private ToolStripMenuItem mainMenuItem_Help_ffmpeg_Decoders;
		private ToolStripMenuItem mainMenuItem_Help_ffmpeg_Encoders;
		private ToolStripMenuItem mainMenuItem_Help_ffmpeg_BitStreamFilters;
		private ToolStripMenuItem mainMenuItem_Help_ffmpeg_Protocols;
		private ToolStripMenuItem mainMenuItem_Help_ffmpeg_Filters;
		private ToolStripMenuItem mainMenuItem_Help_ffmpeg_PixelFormats;
		private ToolStripMenuItem mainMenuItem_Help_ffmpeg_ChannelLayouts;
		private ToolStripMenuItem mainMenuItem_Help_ffmpeg_SampleFormats;
		private ToolStripMenuItem mainMenuItem_Help_ffmpeg_Colors;
		private ToolStripMenuItem mainMenuItem_Help_ffmpeg_HardwareAccelerationMethods;
		private ToolStripMenuItem mainMenuItem_Help_lame_General;
		private ToolStripMenuItem mainMenuItem_Help_lame_Presets;
		private ToolStripMenuItem mainMenuItem_Help_ffmpeg_MoreOptions;
		private ToolStripMenuItem mainMenuItem_Help_ffmpeg_AllOptions;
		private ContextMenuStrip listMenu;
		private ToolStripMenuItem listMenuItem_OpenFile;
		private ToolStripMenuItem listMenuItem_OpenFolder;
		private ToolStripMenuItem listMenuItem_OpenBsaFile;
		private ToolStripSeparator listMenuItem_Separator1;
		private ToolStripMenuItem listMenuItem_OpenOutputFile;
		private ToolStripMenuItem listMenuItem_OpenOutputFolder;
		private ToolStripMenuItem listMenuItem_OpenBsaFolder;
		private ToolStripMenuItem mainMenuItem_Help_xwmaEncode_Options;
		private ToolStripSeparator listMenuItem_Separator2;
		private ToolStripMenuItem listMenuItem_DeleteRows;
		private ToolStripMenuItem listMenuItem_DeleteDoneRows;
		private ToolStripSeparator listMenuItem_Separator3;
		private ToolStripMenuItem listMenuItem_SelectAllRows;
		private ToolStripMenuItem listMenuItem_ClearFileList;
		private ToolStripSeparator mainMenuItem_Options_Separator3;
		private ToolStripMenuItem mainMenuItem_Options_ShowStackTrace;
		private ToolStripMenuItem mainMenuItem_Help_at3tool;
		private ToolStripMenuItem mainMenuItem_Help_at3tool_Options;
		private ToolStripMenuItem mainMenuItem_Help_at9tool;
		private ToolStripMenuItem mainMenuItem_Help_at9tool_Options;
		private ToolStripMenuItem listMenuItem_ShowFileStatus;
		/// <summary>
		/// Created in InitForm rather than through components, and disposed in MainForm_FormClosed.
		/// </summary>
		private System.Windows.Forms.Timer m_dragDropTimer;
	}
}
