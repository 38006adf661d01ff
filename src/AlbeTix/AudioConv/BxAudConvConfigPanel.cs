/*
 * Embeddable borderless form that shows the editable settings of one coder in a route. A fixed
 * pool of rows is built once (10 label/combo rows, 15 label/textbox rows and a read-only command
 * line box that spans both columns). SetConfig binds each settings item to the next free row by
 * storing it in the Tag of both the label and the editor. Edits write back through the Tag into
 * the bound item. UpdateUIStatus then re-reads visibility and enabled state from every bound item
 * and rebuilds the command line preview from the route's file extensions. FitSize trims the form
 * height to the table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AlbeTix.FormEx;

namespace AlbeTix.AudioConv
{
    /** <summary>Control panel form for codec plugin.</summary> */
    public partial class BxAudConvConfigPanel : Form
    {
        #region private
        /// <summary>
        /// Pool sizes. SetConfigItem indexes the pools with the usage counters, so a config can
        /// bind at most this many list items; the text pool holds m_maxTextboxes*3 rows, which is
        /// 15.
        /// </summary>
        private const int m_maxCombos = 10;
        private const int m_maxTextboxes = 5;
        /// <summary>
        /// These lists run in parallel: m_combos[i] and m_cbLabels[i] share a row, as do
        /// m_textboxes[i] and m_tbLabels[i]. The event handlers rely on this when they use IndexOf.
        /// </summary>
        private List<ComboBox> m_combos = new List<ComboBox>();
        private List<TextBox> m_textboxes = new List<TextBox>();
        private List<Label> m_cbLabels = new List<Label>();
        private List<Label> m_tbLabels = new List<Label>();
        private TextBox m_textCmdline;
        private Font m_paramFont;
        private AudConvRouteConfig m_convRoute;
        private AudConvSettingConfig m_convConfig;
        /// <summary>
        /// Number of pool rows bound by the current SetConfig; it is reset to 0 there and is also
        /// the index of the next free row.
        /// </summary>
        private int m_combosUsage;
        private int m_textboxesUsage;
        #endregion

        #region public methods

        /** <summary>Constructor</summary>*/
        public BxAudConvConfigPanel()
        {
            InitializeComponent();

            // Tooltips stay up for 10000 ms, which is ten seconds.
            toolTip1.AutoPopDelay = 10000;

            // ChangeToChildForm clears TopLevel so the form can be placed inside a parent control.
            // DoLocalize has to run before InitForm, because InitForm copies m_paramFont into
            // every control it creates.
            ChangeToChildForm();
            DoLocalize();
            InitForm();
        }

        /** <summary>Do localization by Trns class.</summary>*/
        public void DoLocalize()
        {
            this.Font = AlbeTix.Misc.Trns.GetFont("$AlbeTix.AudConvConfigPanel.Font", "MS Sans Serif,8");
            m_paramFont = AlbeTix.Misc.Trns.GetFont("$AlbeTix.AudConvConfigPanel.Param.Font", "MS Sans Serif,8");
        }

        /** <summary>Adjust settings for child form embedded in parent form.</summary>*/
        private void ChangeToChildForm()
        {
            TopLevel = false;
            FormBorderStyle = FormBorderStyle.None;
            MinimizeBox = false;
            MaximizeBox = false;
            ControlBox = false;
            // Docking to Top stacks the panel along the top edge of whatever control hosts it.
            Dock = DockStyle.Top;
        }

        /** <summary>Initialize ui.</summary>*/
        private void InitForm()
        {
            // set double buffering
            this.SetDoubleBuffering(true);
            labelTitle.SetDoubleBuffering(true);
            tblpanel1.SetDoubleBuffering(true);     // need only painting

            labelTitle.Text = "title:";
            labelTitle.TextAlign = ContentAlignment.MiddleLeft;

            try
            {
                // Layout stays suspended while the rows are added and resumes in finally, even if
                // creating a control throws.
                tblpanel1.SuspendLayout();

                // clear properties
                tblpanel1.Margin = new Padding(0);
                tblpanel1.Padding = new Padding(0);
                tblpanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                tblpanel1.AutoSize = true;
                // With FixedSize the table does not add rows by itself, so each row is made
                // explicitly by raising RowCount before its controls are added.
                tblpanel1.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;

                // reset
                tblpanel1.RowCount = 0;
                tblpanel1.RowStyles.Clear();

                tblpanel1.ColumnCount = 2;
                tblpanel1.ColumnStyles.Clear();
                // Label column 45 percent, editor column 55 percent.
                tblpanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 45));
                tblpanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 55));

                int r = 0;
                // create and add combo settings.
                for (int i = 0; i < m_maxCombos; i++)
                {
                    var label = new Label();
                    label.SetDoubleBuffering(true);
                    label.Font = m_paramFont;
                    label.Text = "";
                    label.Name = "labelcb_" + i;
                    label.Tag = null;
                    label.TextAlign = ContentAlignment.MiddleRight;
                    label.UseMnemonic = false;
                    label.Dock = DockStyle.Fill;
                    // Every row starts hidden; UpdateUIStatus shows only the rows bound to a
                    // visible item.
                    label.Visible = false;

                    var combo = new ComboBox();
                    combo.SetDoubleBuffering(true);
                    combo.Font = m_paramFont;
                    combo.Name = "combobox_" + i;
                    combo.Tag = null;
                    combo.DropDownStyle = ComboBoxStyle.DropDownList;
                    combo.FormattingEnabled = true;
                    combo.Dock = DockStyle.Fill;
                    combo.Visible = false;
                    // The handler is attached before any items exist; it ignores events while the
                    // combo's Tag is null.
                    combo.SelectedIndexChanged += comboOption_SelectedIndexChanged;

                    m_combos.Add(combo);

                    // Post-increment gives the old count as the new row's index: the first pass
                    // has RowCount 0, so r is 0 and RowCount becomes 1.
                    r = tblpanel1.RowCount++;
                    tblpanel1.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                    tblpanel1.Controls.Add(label, 0, r);
                    tblpanel1.Controls.Add(combo, 1, r);

                    m_cbLabels.Add(label);
                }
                // create and add text settings.
                for (int i = 0; i < m_maxTextboxes*3; i++)
                {
                    // This loop builds 15 text rows (m_maxTextboxes*3), each with its own label.
                    var label = new Label();
                    label.SetDoubleBuffering(true);
                    label.Font = m_paramFont;
                    label.Text = "";
                    label.Name = "label_" + i;
                    label.Tag = null;
                    label.TextAlign = ContentAlignment.MiddleRight;
                    label.UseMnemonic = false;
                    label.Dock = DockStyle.Fill;
                    label.Visible = false;

                    var textBox = new TextBox();
                    textBox.SetDoubleBuffering(true);
                    textBox.Font = m_paramFont;
                    textBox.Name = "textbox_" + i;
                    textBox.Tag = null;
                    // Typed input is limited to 128 characters.
                    textBox.MaxLength = 128;
                    textBox.Dock = DockStyle.Fill;
                    textBox.Visible = false;
                    textBox.TextChanged += textOption_TextChanged;

                    m_textboxes.Add(textBox);

                    r = tblpanel1.RowCount++;
                    tblpanel1.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                    tblpanel1.Controls.Add(label, 0, r);
                    tblpanel1.Controls.Add(textBox, 1, r);

                    m_tbLabels.Add(label);
                }

                // create and add command line box.
                m_textCmdline = new TextBox();
                m_textCmdline.SetDoubleBuffering(true);
                m_textCmdline.Font = m_paramFont;
                m_textCmdline.Text = "";
                m_textCmdline.Name = "textbox_cmdline";
                m_textCmdline.TextAlign = HorizontalAlignment.Left;
                m_textCmdline.WordWrap = true;
                m_textCmdline.ReadOnly = true;
                m_textCmdline.Multiline = true;
                m_textCmdline.BackColor = System.Drawing.SystemColors.Control;
                m_textCmdline.Height = 45;
                m_textCmdline.ShortcutsEnabled = true;
                // Adds Ctrl+A select-all to the read-only preview box so its text can be copied.
                m_textCmdline.KeyDown += (sender, e) =>
                {
                    if (e.Control && e.KeyCode == Keys.A)
                    {
                        ((TextBox)sender).SelectAll();
                    }
                };
                m_textCmdline.Dock = DockStyle.Top;
                m_textCmdline.Visible = false;

                // to full size (adjust in column 0 and 1, and set to span).
                r = tblpanel1.RowCount++;
                tblpanel1.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                tblpanel1.Controls.Add(m_textCmdline, 0, r);
                // The preview box sits in column 0 and spans both columns to use the full width.
                tblpanel1.SetColumnSpan(m_textCmdline, 2);
            }
            finally
            {
                tblpanel1.ResumeLayout();
            }
            // Runs after ResumeLayout so tblpanel1.Height reflects the auto-sized rows.
            FitSize();
        }

        /** <summary>Set a codec plugin config.</summary>*/
        public void SetConfig(AudConvRouteConfig convRoute, AudConvSettingConfig convConfig)
        {
            try
            {
                tblpanel1.SuspendLayout();

                // clear view for combos
                for (int i = 0; i < m_combos.Count; i++)
                {
                    // All Tags are unbound first so that no row stays tied to an item of the
                    // previous config. Old texts stay, but UpdateUIStatus hides every row whose
                    // Tag is null.
                    m_cbLabels[i].Tag = null;
                    m_combos[i].Tag = null;
                }

                // clear view for textboxes
                for (int i = 0; i < m_textboxes.Count; i++)
                {
                    m_tbLabels[i].Tag = null;
                    m_textboxes[i].Tag = null;
                }

                // for set used control counter
                m_combosUsage = m_textboxesUsage = 0;

                // bypass when null
                if (convRoute == null || convConfig == null)
                {
                    m_convRoute = null;
                    m_convConfig = null;
                    // The return inside try still runs the finally block; UpdateUIStatus and
                    // FitSize are skipped on this path.
                    this.Visible = false;
                    return;
                }

                m_convRoute = convRoute;
                m_convConfig = convConfig;
                
                // set coder's name to title
                labelTitle.Text = AlbeTix.Misc.Trns.GetFormat("$AlbeTix.AudConvConfigPanel.CoderTitle,{0} settings:", m_convConfig.DisplayName);
                toolTip1.SetToolTip(labelTitle, labelTitle.Text);

                // set views for each params
                foreach (AudConvConfigItem obj in m_convConfig.ParamsList)
                {
                    // The order of ParamsList decides which pool row each item takes.
                    SetConfigItem(obj);
                }

                // Cleared here; UpdateUIStatus fills in the real command line after layout
                // resumes.
                m_textCmdline.Text = "";
                toolTip1.SetToolTip(m_textCmdline, AlbeTix.Misc.Trns.Get("$AlbeTix.AudConvConfigPanel.CommandLine,Command line:", false) + " " + m_textCmdline.Text);
            }
            finally
            {
                tblpanel1.ResumeLayout();
            }

            // UpdateUIStatus sets Visible to true, which the event handlers need before they write
            // any edit back.
            UpdateUIStatus();
            FitSize();
        }

        #endregion

        #region private methods
        /** <summary>Add a controls to some of coder setting objects.</summary>*/
        private void SetConfigItem(AudConvConfigItem configItem)
        {
            // list item to combo box

            if (configItem is AudConvConfigModeListItem && (configItem as AudConvConfigModeListItem).Items.Count < 2)
            {
                // A mode list with zero or one entry takes no pool row, since it offers nothing to
                // choose.
                return;
            }

            if (configItem is AudConvConfigListItem)
            {
                AudConvConfigListItem listItem = configItem as AudConvConfigListItem;

                // set to a label
                Label label = m_cbLabels[m_combosUsage];
                label.Text = listItem.DispName + ":";
                label.Tag = listItem;
                toolTip1.SetToolTip(label, listItem.DispName);

                // set to a combo box
                ComboBox combo = m_combos[m_combosUsage];
                combo.BeginUpdate();
                // Tag is cleared while items are replaced and selected, so the
                // SelectedIndexChanged events raised here stop at the Tag check and don't write
                // back into listItem; it is rebound only after the selection is set.
                combo.Tag = null;
                combo.Items.Clear();
                // The entries are the list's display items; the handler casts SelectedItem back to
                // AudConvConfigListDispItem.
                combo.Items.AddRange(listItem.Items.ToArray());
                combo.SelectedItem = listItem.SelectedItem;
                combo.Tag = listItem;

                // set to a tool tip
                toolTip1.SetToolTip(combo, combo.SelectedItem != null ? label.Text + " " + combo.SelectedItem.ToString() : "");

                combo.EndUpdate();
                // Moves to the next free combo row.
                m_combosUsage++;
                return;
            }

            // Text item to Textbox

            if (configItem is AudConvConfigTextItem)
            {
                AudConvConfigTextItem textItem = configItem as AudConvConfigTextItem;

                // set to a label
                Label label = m_tbLabels[m_textboxesUsage];
                label.Text = textItem.DispName + ":";
                label.Tag = textItem;
                toolTip1.SetToolTip(label, textItem.DispName);

                // set to a text box
                TextBox textBox = m_textboxes[m_textboxesUsage];
                // Same pattern as the combo: while Tag is null, setting Text does not write back
                // through textOption_TextChanged.
                textBox.Tag = null;
                textBox.Text = textItem.Value;
                textBox.Tag = textItem;

                // set to a tool tip
                toolTip1.SetToolTip(textBox, label.Text + " " + textBox.Text);

                // An item that is neither a list nor a text item takes no row.
                m_textboxesUsage++;
            }

        }

        /** <summary>Set visibility each ui control by condition.</summary>*/
        private void UpdateUIStatus()
        {
            if (m_convRoute == null || m_convConfig == null)
            {
                this.Visible = false;
                return;
            }

            // set command line string
            string inFile = "input" + m_convRoute.FirstInType.Exts.First();
            // The preview uses placeholder names joined to the first extension of the route's
            // input and output types; if that extension is ".wav", the name is "input.wav".
            string outFile = "output" + m_convRoute.LastOutType.Exts.First();
            m_textCmdline.Text = m_convConfig.GetShortCommandLine(inFile, outFile);
            toolTip1.SetToolTip(m_textCmdline, AlbeTix.Misc.Trns.Get("$AlbeTix.AudConvConfigPanel.CommandLine,Command line:", false) + " " + m_textCmdline.Text);

            // visible command line string.
            m_textCmdline.Visible = m_convConfig.IsCommandVisible();

            // update views for combos
            foreach (Label label in m_cbLabels)
            {
                // A label is shown only when it is bound and its item is visible; the label and
                // its editor read the same item because SetConfigItem puts it in both Tags.
                AudConvConfigItem item = (AudConvConfigItem)label.Tag;
                label.Visible = item != null ? item.IsVisible : false;
            }
            foreach (ComboBox combo in m_combos)
            {
                AudConvConfigListItem item = (AudConvConfigListItem)combo.Tag;
                if (item != null)
                {
                    combo.Visible = item.IsVisible;
                    combo.Enabled = item.IsEnabled;
                    combo.AdjustDropDownWidth();
                }
                else
                {
                    combo.Visible = false;
                    combo.Enabled = false;
                }
            }

            // update views for textboxes
            foreach (Label label in m_tbLabels)
            {
                AudConvConfigItem item = (AudConvConfigItem)label.Tag;
                label.Visible = item != null ? item.IsVisible : false;
            }
            foreach (TextBox textBox in m_textboxes)
            {
                AudConvConfigTextItem item = (AudConvConfigTextItem)textBox.Tag;
                if (item != null)
                {
                    textBox.Visible = item.IsVisible;
                    textBox.Enabled = item.IsEnabled;
                }
                else
                {
                    textBox.Visible = false;
                    textBox.Enabled = false;
                }
            }

            // The panel becomes visible only when both a route and a config are set.
            this.Visible = true;
        }

        /** <summary>Fit the form height to its contents.</summary>*/
        private void FitSize()
        {
            // adjust self
            var size = this.ClientSize;
            // For example, with the table at Top 24 and Height 100, the client height becomes 125.
            size.Height = tblpanel1.Top + tblpanel1.Height + 1;     // +1 grid line height
            this.ClientSize = size;

            // Invalidate to parent controls
            if (this.Parent != null)
            {
                // Refreshes the parent so it repaints after the panel's height changes.
                this.Parent.Refresh();
            }
        }

        /** <summary>Event occurs when load form.</summary>*/
        private void AudOptionPanel_Load(object sender, EventArgs e)
        {
        }

        /** <summary>Event occurs when shown form.</summary>*/
        private void AudOptionPanel_Shown(object sender, EventArgs e)
        {
        }

        #endregion

        #region event
        /** <summary>Event occurs in changing combo contents.</summary>*/
        private void comboOption_SelectedIndexChanged(Object sender, EventArgs e)
        {
            // The Visible check keeps changes made while the panel is hidden from being written
            // back.
            if (this.Visible && m_convRoute != null && m_convConfig != null && sender != null && sender is ComboBox)
            {
                var combo = (ComboBox)sender;
                if (combo.Tag != null)
                {
                    ((AudConvConfigListItem)combo.Tag).SelectedItem = (AudConvConfigListDispItem)combo.SelectedItem;
                    // IndexOf finds the row's label because the combo and label pools are
                    // parallel.
                    toolTip1.SetToolTip(combo, m_cbLabels[m_combos.IndexOf(combo)].Text + " " + combo.SelectedItem.ToString());
                    
                    // After each edit, visibility, enabled state and the command line are
                    // recomputed from all bound items.
                    UpdateUIStatus();
                }
            }
        }

        /** <summary>Event occurs in changing text box contents.</summary>*/
        private void textOption_TextChanged(Object sender, EventArgs e)
        {
            if (this.Visible && m_convRoute != null && m_convConfig != null && sender != null && sender is TextBox)
            {
                var textBox = (TextBox)sender;
                if (textBox.Tag != null)
                {
                    ((AudConvConfigTextItem)textBox.Tag).Value = textBox.Text.Trim();
                    // The item stores the trimmed text and the tooltip shows that trimmed value,
                    // while the box keeps exactly what was typed.
                    toolTip1.SetToolTip(textBox, m_tbLabels[m_textboxes.IndexOf(textBox)].Text + " " + ((AudConvConfigTextItem)textBox.Tag).Value);

                    UpdateUIStatus();
                }
            }
        }

        #endregion
    }
}
