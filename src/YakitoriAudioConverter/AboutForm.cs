using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using AlbeTix;
using AlbeTix.Misc;
using AlbeTix.FormEx;

namespace YakitoriAudioConverter
{
    public class AboutForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Button btnOk;
        private PictureBox pictureBox1;
        private LinkLabel linkLabelMainPage;
        private Label labelMainPage;
        private RichTextBoxEx textInfo;
        private Label labelAppName;
        private Label labelAppVersion;

        //----------------------------------------------------------------
        #region Localize

        public AboutForm() : base()
        {
            // InitializeComponent must run first, because DoLocalize writes into controls it
            // creates and would otherwise hit null fields.
            InitializeComponent();
            DoLocalize();
        }

        private void DoLocalize()
        {
            this.Font = AppFormat.AboutForm_Font;

            // These lines replace the design-time texts set in InitializeComponent, including the
            // Japanese title; each key string carries its English text after the comma.
            this.Text = Trns.GetFormat("$AboutForm.Title,About {0}", AppConst.AppFullName);
            labelMainPage.Text = Trns.Get("$AboutForm.MainPage,Main Page:");
            btnOk.Text = Trns.Get("$AboutForm.OK,OK");
        }

        #endregion
        //----------------------------------------------------------------

        private void AboutForm_Load(object sender, EventArgs e)
        {
            //-------
            //以下アプリケーション関係設定
            labelAppName.Text = AppConst.AppFullName;
            labelAppVersion.Text = "Version: " + AppConst.AppVersion;

            // The label shows the URL itself, and linkLabelUrl_LinkClicked launches whatever text
            // the label holds, so the shown text and the opened address are the same string.
            linkLabelMainPage.Text = AppConst.ModMainUrl;

            // The tab stops align the tab-separated name and URL rows appended below.
            textInfo.SetTabStops(new int[] { 2, 2, 2 });

            //-------
            //以下アプリケーション関係設定
            var rtf = new RichTextRtfHelper();
            // The header gets a two-entry color table, so ColorIndex 0 selects the normal log
            // color and ColorIndex 1 selects the info color used for section headings.
            rtf.SetHeader(textInfo.Rtf, 
                new Color[] { AppFormat.Log_NormalColor, AppFormat.Log_InfoColor });
            
            rtf.Append(AppConst.AppFullName + " " + AppConst.AppVersion + "\r\n");
            rtf.Append(AppConst.Copyright + "\r\n");
            // GetLinkerTime can throw; any failure only drops the build-date line and leaves the
            // rest of the report intact.
            try
            {
                var t = Assembly.GetExecutingAssembly().GetLinkerTime();
                rtf.Append(string.Format("Build Date: {0}(UTC), {1}(Local)\r\n",
                    t.ToUniversalTime().ToString("yyyy/MM/dd HH:mm:ss"),
                    t.ToString("yyyy/MM/dd HH:mm:ss")));
            }
            catch (Exception){}
            //-----
            rtf.Append("\r\n");
            // Every section uses the same pattern: a bold, underlined heading in color 1, then
            // ClearStyles and ColorIndex set back to 0, so the body text is plain.
            rtf.Bold = true;
            rtf.Underline = true;
            rtf.ColorIndex = 1;
            rtf.Append(AppConst.Copyright_OfficialSiteHeader);
            rtf.ClearStyles();
            rtf.ColorIndex = 0;

            foreach (var item in AppConst.Copyright_OfficialSiteUrls)
            {
                // Each entry is a name and URL pair, and the tab puts every URL on the same
                // column.
                rtf.Append(item[0] + "\t" + item[1] + "\r\n");
            }
            //-----
            rtf.Append("\r\n");
            rtf.Bold = true;
            rtf.Underline = true;
            rtf.ColorIndex = 1;
            rtf.Append(AppConst.Copyright_SupportersSiteHeader);
            rtf.ClearStyles();
            rtf.ColorIndex = 0;

            foreach (var item in AppConst.Copyright_SupportersSiteUrls)
            {
                rtf.Append(item[0] + "\t" + item[1] + "\r\n");
            }
            //-----
            rtf.Append("\r\n");
            rtf.Bold = true;
            rtf.Underline = true;
            rtf.ColorIndex = 1;
            rtf.Append(AppConst.Copyright_ThanksHeader);
            rtf.ClearStyles();
            rtf.ColorIndex = 0;
            rtf.Append(AppConst.Copyright_ThanksBody);
            //-----
            rtf.Append("\r\n");
            rtf.Bold = true;
            rtf.Underline = true;
            rtf.ColorIndex = 1;
            rtf.Append(AppConst.Copyright_LibHeader);
            rtf.ClearStyles();
            rtf.ColorIndex = 0;
            rtf.Append(AppConst.Copyright_LibBody);
            //-----
            if (System.IO.File.Exists(AppOptions.xwmaEncodePath))
            {
                BxCmdLauncher cmd = new BxCmdLauncher();
                cmd.LaunchWait(AppOptions.xwmaEncodePath, "", AppOptions.exeFolder, -1);
                var strs = BxCmdLauncher.ReformOutputText(cmd.StdoutText + cmd.StderrText)
                    .Replace("\r\n", "\n").Split('\n');
                if (strs != null && strs.Length > 0)
                {
                    rtf.Append("\r\n" + string.Join("\r\n", strs.Take(Math.Min(strs.Length, 2))));
                }
            }
            //-------
            textInfo.Rtf = rtf.GetRtf();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Any exception from Process.Start is swallowed, so a failed launch leaves the dialog as
        /// it was.
        /// </summary>
        private void linkLabelUrl_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Process.Start(((LinkLabel)sender).Text);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Handles links detected inside the rich text box, with the same swallowing of launch
        /// errors.
        /// </summary>
        private void textInfo_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            try
            {
                Process.Start(e.LinkText);
            }
            catch (Exception) { }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// btnOk is both AcceptButton and CancelButton and returns DialogResult.Cancel, so Enter,
        /// Esc and a click all close the form; the label and title texts set here are overwritten
        /// by DoLocalize and AboutForm_Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOk = new Button();
            this.pictureBox1 = new PictureBox();
            this.linkLabelMainPage = new LinkLabel();
            this.labelMainPage = new Label();
            this.textInfo = new RichTextBoxEx();
            this.labelAppName = new Label();
            this.labelAppVersion = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnOk.DialogResult = DialogResult.Cancel;
            this.btnOk.Location = new Point(503, 6);
            this.btnOk.Margin = new Padding(3, 4, 3, 4);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(79, 26);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = Properties.Resources.YakitoriAudioConverter2;
            this.pictureBox1.Location = new Point(4, 6);
            this.pictureBox1.Margin = new Padding(3, 4, 3, 4);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(32, 32);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            // 
            // linkLabelMainPage
            // 
            this.linkLabelMainPage.AutoSize = true;
            this.linkLabelMainPage.Location = new Point(73, 48);
            this.linkLabelMainPage.Name = "linkLabelMainPage";
            this.linkLabelMainPage.Size = new Size(47, 15);
            this.linkLabelMainPage.TabIndex = 4;
            this.linkLabelMainPage.TabStop = true;
            this.linkLabelMainPage.Text = "url here";
            this.linkLabelMainPage.UseMnemonic = false;
            this.linkLabelMainPage.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabelUrl_LinkClicked);
            // 
            // labelMainPage
            // 
            this.labelMainPage.AutoSize = true;
            this.labelMainPage.Location = new Point(1, 48);
            this.labelMainPage.Name = "labelMainPage";
            this.labelMainPage.Size = new Size(66, 15);
            this.labelMainPage.TabIndex = 3;
            this.labelMainPage.Text = "Main Page:";
            // 
            // textInfo
            // 
            this.textInfo.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.textInfo.BackColor = SystemColors.Window;
            this.textInfo.Location = new Point(4, 67);
            this.textInfo.Name = "textInfo";
            this.textInfo.ReadOnly = true;
            this.textInfo.Size = new Size(578, 321);
            this.textInfo.TabIndex = 5;
            this.textInfo.Text = "";
            this.textInfo.WordWrap = false;
            this.textInfo.LinkClicked += new LinkClickedEventHandler(this.textInfo_LinkClicked);
            // 
            // labelAppName
            // 
            this.labelAppName.AutoSize = true;
            this.labelAppName.Font = new Font("Segoe UI", 11F);
            this.labelAppName.Location = new Point(42, 2);
            this.labelAppName.Name = "labelAppName";
            this.labelAppName.Size = new Size(77, 20);
            this.labelAppName.TabIndex = 1;
            this.labelAppName.Text = "AppName";
            // 
            // labelAppVersion
            // 
            this.labelAppVersion.AutoSize = true;
            this.labelAppVersion.Font = new Font("Segoe UI", 11F);
            this.labelAppVersion.Location = new Point(42, 22);
            this.labelAppVersion.Name = "labelAppVersion";
            this.labelAppVersion.Size = new Size(85, 20);
            this.labelAppVersion.TabIndex = 2;
            this.labelAppVersion.Text = "AppVersion";
            // 
            // AboutForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnOk;
            this.ClientSize = new Size(584, 391);
            this.Controls.Add(this.labelAppVersion);
            this.Controls.Add(this.labelAppName);
            this.Controls.Add(this.textInfo);
            this.Controls.Add(this.labelMainPage);
            this.Controls.Add(this.linkLabelMainPage);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btnOk);
            this.Font = new Font("Segoe UI", 9F);
            this.Margin = new Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(400, 200);
            this.Name = "AboutForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "バージョン情報";
            this.Load += new EventHandler(this.AboutForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
