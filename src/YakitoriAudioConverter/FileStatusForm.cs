/*
 * A dialog that shows a read-only text report of one result row. The caller constructs it and
 * calls Init with the row before showing it. Its texts come from the translation lookup, with
 * English defaults.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using AlbeTix.Misc;
using AlbeTix.FormEx;

namespace YakitoriAudioConverter
{
    /// <summary>
    /// Shows one row of the file list: its file, archive, type, size, time, lip state, status and
    /// the log of its last conversion.
    /// </summary>
    public class FileStatusForm : Form
    {
        private Button btnClose;
        private RichTextBoxEx textInfo;

        public FileStatusForm() : base()
        {
            InitializeComponent();
            // These are set after InitializeComponent, because the controls must exist first.
            this.Font = AppFormat.AboutForm_Font;
            this.Text = Trns.Get("$FileStatusForm.Title,File status");
            btnClose.Text = Trns.Get("$FileStatusForm.Close,Close");
        }

        public void Init(ResultItem resultItem)
        {
            var path = resultItem.FilePath;
            // Each field gets one "label value" line. The archive line is empty when the file is
            // not inside an archive, and a blank line sets off the conversion log.
            textInfo.Text = string.Join("\r\n", new string[] {
                Trns.Get("$FileStatusForm.File,File:") + " " + resultItem.DisplayName,
                Trns.Get("$FileStatusForm.FullPath,Full path:") + " " + path.FullPath,
                Trns.Get("$FileStatusForm.Archive,Archive:") + " " + (path.InBsa ? path.BasePath : ""),
                Trns.Get("$FileStatusForm.FileType,Type:") + " " + resultItem.DisplayFileType,
                Trns.Get("$FileStatusForm.Size,Size:") + " " + resultItem.DisplayFileSize,
                Trns.Get("$FileStatusForm.Time,Time:") + " " + resultItem.DisplayFileTime,
                Trns.Get("$FileStatusForm.HasLip,Lip:") + " " + resultItem.DisplayHasLip,
                Trns.Get("$FileStatusForm.Status,Status:") + " " + resultItem.DisplayStatus,
                "",
                resultItem.LogMsg,
            });
        }

        /// <summary>
        /// Close is both the accept and the cancel button, so Enter and Esc close the dialog.
        /// Anchoring keeps the button at the bottom right while the text box grows with the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnClose = new Button();
            this.textInfo = new RichTextBoxEx();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Location = new Point(503, 258);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(79, 26);
            this.btnClose.TabIndex = 1;
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // textInfo
            // 
            this.textInfo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.textInfo.BackColor = SystemColors.Window;
            this.textInfo.Location = new Point(4, 4);
            this.textInfo.Name = "textInfo";
            this.textInfo.ReadOnly = true;
            this.textInfo.Size = new Size(578, 248);
            this.textInfo.TabIndex = 0;
            this.textInfo.Text = "";
            this.textInfo.WordWrap = false;
            // 
            // FileStatusForm
            // 
            this.AcceptButton = this.btnClose;
            this.CancelButton = this.btnClose;
            this.ClientSize = new Size(584, 288);
            this.Controls.Add(this.textInfo);
            this.Controls.Add(this.btnClose);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(400, 200);
            this.Name = "FileStatusForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
