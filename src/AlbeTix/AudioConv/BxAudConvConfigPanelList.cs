/*
 * Shows the settings of a conversion route inside a borderless form that is embedded in another
 * control as a child filling its host. Each setting gets its own BxAudConvConfigPanel, stacked in
 * a one-column table, and a read-only text box describing the conversion sequence follows as the
 * last row. The constructor prepares an empty table and a hidden text box. SetConfigs then
 * discards every row, rebuilds the rows from the route and shows the form, or hides the form when
 * the route has no settings. DoLocalize reapplies the font and colors and, when a route is held,
 * rebuilds everything through SetConfigs. FitSize then sets the client height to the table's
 * bottom edge.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Linq;
using System.Drawing;
using System.Security.Permissions;
using AlbeTix.FormEx;
using AlbeTix.Misc;

namespace AlbeTix.AudioConv
{
	//******************************************************************
	/// <summary>
	/// Form for BxAudConvConfigPanelList
	/// Can be assigned a system converting route.
	/// </summary>
	//******************************************************************
	public partial class BxAudConvConfigPanelList : Form
	{
		//==================================================================
		#region フィールド
		//==================================================================
		private AudConvRouteConfig m_convRoute;
		/// <summary>
		/// A new instance replaces this one on every SetConfigs. The instance made in InitForm is
		/// never added to the table and stays hidden.
		/// </summary>
		private TextBox m_textRoute;
		/// <summary>
		/// This is the fixed height of the route text box, set before the box is docked to the top
		/// of its cell.
		/// </summary>
		private const int TextRouteHeight = 100;
		#endregion


		//==================================================================
		#region コンストラクタ/デストラクタ
		//==================================================================
		public BxAudConvConfigPanelList()
		{
			// InitializeComponent must run first because it creates tblpanel1 and toolTip1, which
			// every following call uses.
			InitializeComponent();
			// The delay is in milliseconds, so the route tooltip stays up for ten seconds.
			toolTip1.AutoPopDelay = 10000;
			ChangeToChildForm();

			// InitForm must come before DoLocalize, which writes to the m_textRoute that InitForm
			// creates.
			InitForm();
			DoLocalize();
		}

		#endregion
	
	
		//==================================================================
		#region プロパティ
		//==================================================================
		#endregion
	
	
		//==================================================================
		#region パブリックメソッド
		//==================================================================
		//************************************************************
		/// <summary>
		/// Workaround for Trns doesn't work in parent if the control is created before localizing. 
		/// </summary>
		//************************************************************
		public void DoLocalize()
		{
			this.Font = Trns.GetFont("$AlbeTix.AudConvConfigPanelList.Font", "MS Sans Serif,8");
			tblpanel1.BackColor = Trns.GetColor("$AlbeTix.AudConvConfigPanelList.PanelBackColor", "AliceBlue");
			// At construction no route is held, so this sets only the heading line.
			m_textRoute.Text = MakeConversionSequence();

			// This re-creates every row and the route text, so they take on the font and colors
			// set above.
			if (m_convRoute != null)
			{
				SetConfigs(m_convRoute);
			}
		}
		#endregion
	
	
		//==================================================================
		#region プライベートメソッド
		//==================================================================
		private void ChangeToChildForm()
		{
			// TopLevel must be false before the form can be added to another control's Controls
			// collection. Windows Forms rejects top-level controls there.
			TopLevel = false;
			FormBorderStyle = FormBorderStyle.None;
			MinimizeBox = false;
			MaximizeBox = false;
			ControlBox = false;

			// Fill docking makes the form follow its host's size, and AutoScroll lets rows beyond
			// that height scroll.
			Dock = DockStyle.Fill;
			AutoScroll = true;
		}

		//************************************************************
		/// <summary>
		/// Form initialize for only once when showing first time.
		/// </summary>
		//************************************************************
		private void InitForm()
		{
			BxControlExtender.SetDoubleBuffering(this, true); // to reduce Dock transition improper drawings
			BxControlExtender.SetDoubleBuffering(tblpanel1, true);

			try
			{
				tblpanel1.SuspendLayout();

				// base table
				//------------------------------------------------------------
				tblpanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
				tblpanel1.AutoSize = true;
				tblpanel1.BackColor = Trns.GetColor("$AlbeTix.AudConvConfigPanelList.PanelBackColor", "AliceBlue");
				tblpanel1.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
				// With FixedSize, Controls.Add rejects cells outside the current rows. That is why
				// SetConfigs raises RowCount before each add.
				tblpanel1.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
				tblpanel1.Margin = new Padding(0);
				tblpanel1.Padding = new Padding(0);
				// Starting from zero rows drops the placeholder rows the designer set up.
				tblpanel1.RowCount = 0;
				tblpanel1.RowStyles.Clear();
				tblpanel1.ColumnCount = 1;
				tblpanel1.ColumnStyles.Clear();
				tblpanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100.0f)); 

				// create route textbox
				//-------------------------------------
				m_textRoute = new TextBox();
				BxControlExtender.SetDoubleBuffering(m_textRoute, true);

				m_textRoute.Text = "";
				m_textRoute.Name = "textbox_route";
				m_textRoute.TextAlign = HorizontalAlignment.Left;
				m_textRoute.WordWrap = true;
				m_textRoute.ReadOnly = true;
				m_textRoute.Multiline = true;
				m_textRoute.BackColor = SystemColors.Control;

				m_textRoute.Height = BxAudConvConfigPanelList.TextRouteHeight;
				m_textRoute.Dock = DockStyle.Top;

				// This instance stays hidden and out of the table, and SetConfigs replaces it with
				// the one that is shown.
				m_textRoute.Visible = false;

				// tooltip
				toolTip1.SetToolTip(m_textRoute, m_textRoute.Text);
			}
			finally
			{
				// Resuming in finally keeps layout from staying suspended if any setup step
				// throws.
				tblpanel1.ResumeLayout();
			}

			FitSize();
		}

		//************************************************************
		/// <summary>
		/// Adjust form size to appropriate.
		/// </summary>
		//************************************************************
		private void FitSize()
		{
			// Size is a struct, so the changed copy is assigned back to ClientSize.
			Size form = this.ClientSize;
			// The height is the table's bottom edge plus one pixel and the width is kept, so Top 0
			// and Height 22 give a client height of 23.
			form.Height = tblpanel1.Top + tblpanel1.Height + 1;
			this.ClientSize = form;
		}

		private String MakeConversionSequence()
		{
			String str = "";
			if(m_convRoute != null)
			{
				// The text starts with the route's first input types. Each coder then adds " =>
				// [display name] => " followed by its output types.
				str = m_convRoute.FirstInType.ToExtsString("/", "");
				foreach(AudConvCoderConfig coderConfig in m_convRoute.CoderChain)
				{
					str += String.Format(" => [{0}] => ", coderConfig.ConfigDisplayName) + coderConfig.ToType.ToExtsString("/", "");
				}
			}
			// The heading always comes first, with the sequence on the next line. When no route is
			// held, only the heading appears.
			return Trns.Get("$AlbeTix.AudConvConfigPanelList.ConvSequence,Conversion sequence:", false) + "\r\n" + str;
		}
		#endregion


		//==================================================================
		#region パブリックメソッド
		//==================================================================
		//************************************************************
		/// <summary>
		/// Set configs.
		/// </summary>
		//************************************************************
		public void SetConfigs(AudConvRouteConfig convRoute)
		{
			// A route without settings has nothing to edit, so the list forgets it and hides
			// itself.
			if(convRoute == null || 
				convRoute.SettingConfigs == null ||
				convRoute.SettingConfigs.Count == 0)
			{
				m_convRoute = null;
				this.Visible = false;
				return;
			}
			m_convRoute = convRoute;

			// remove route
			if(m_textRoute != null)
			{
				// The old box may already sit in tblpanel1; disposing it also takes it out of the
				// table's Controls.
				m_textRoute.Visible = false;
				m_textRoute.Dispose();
				m_textRoute = null;
			}

			// reset all rows; the config panels taken out are disposed like the route textbox
			foreach(Control control in tblpanel1.Controls.Cast<Control>().ToArray())
				control.Dispose();
			tblpanel1.Controls.Clear();
			// RowCount and RowStyles are reset together so that the first panel lands in row 0.
			tblpanel1.RowCount = 0;
			tblpanel1.RowStyles.Clear();

			// create config panels
			foreach(AudConvSettingConfig setting in m_convRoute.SettingConfigs)
			{
				// add row
				BxAudConvConfigPanel ppanel = new BxAudConvConfigPanel();
				// RowCount is raised first because the FixedSize grow style would reject a control
				// placed outside the existing rows.
				tblpanel1.RowCount ++;
				tblpanel1.RowStyles.Add(new RowStyle(SizeType.AutoSize));
				// RowCount - 1 is the row just added. With two settings, the panels fill rows 0
				// and 1 and the route box goes into row 2.
				tblpanel1.Controls.Add(ppanel, 0, tblpanel1.RowCount - 1);

				// set config
				ppanel.SetConfig(m_convRoute, setting);
				ppanel.Visible = true;
			}

			// create route textbox
			//-------------------------------------
			m_textRoute = new TextBox(); 
			BxControlExtender.SetDoubleBuffering(m_textRoute, true);

			m_textRoute.Text = "";
			m_textRoute.Name = "textbox_route";
			m_textRoute.TextAlign = HorizontalAlignment.Left;
			m_textRoute.WordWrap = true;
			m_textRoute.ReadOnly = true;
			m_textRoute.Multiline = true;
			m_textRoute.BorderStyle = BorderStyle.None; // cli-style is better when ReadOnly
			m_textRoute.BackColor = Trns.GetColor("$AlbeTix.AudConvConfigPanelList.PanelBackColor", "AliceBlue");
			

			m_textRoute.Height = BxAudConvConfigPanelList.TextRouteHeight;
			m_textRoute.Dock = DockStyle.Top;

			// The box stays hidden while its text and tooltip are set, and is shown once it sits
			// in its row.
			m_textRoute.Visible = false;
			m_textRoute.Text = MakeConversionSequence();

			// tooltip
			toolTip1.SetToolTip(m_textRoute, m_textRoute.Text);

			// The box was just created and the table was cleared, so this adds it as the last row
			// after the panels.
			if(!tblpanel1.Controls.Contains(m_textRoute))
			{
				tblpanel1.RowCount ++;
				tblpanel1.RowStyles.Add(new RowStyle(SizeType.AutoSize));
				tblpanel1.Controls.Add(m_textRoute, 0, tblpanel1.RowCount - 1);
			}
			m_textRoute.Visible = true;

			// ui status
			UpdateUIStatus();

			// adjust size
			FitSize();
			// Refresh repaints at once after the rows have been rebuilt.
			Refresh();
		}

		/// <summary>
		/// This repeats the guard at the top of SetConfigs. After a SetConfigs that accepted a
		/// route, m_convRoute has settings, so the form is shown.
		/// </summary>
		void UpdateUIStatus()
		{
			if(m_convRoute == null || 
				m_convRoute.SettingConfigs == null ||
				m_convRoute.SettingConfigs.Count == 0)
			{
				this.Visible = false;
				return;
			}

			this.Visible = true;
		}

		#endregion


		//==================================================================
		#region イベントハンドラ
		//==================================================================
		private void BxAudConvConfigPanelList_Load(object sender, EventArgs e)
		{
		}

		private void BxAudConvConfigPanelList_Shown(object sender, EventArgs e)
		{
		}

		#endregion
	}
}
