namespace YakitoriAudioConverter {
    partial class ProgressForm {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            // The elapsed-time timer is made in Shown and ends with the form.
            if (disposing && (m_timer != null)) {
                m_timer.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.labelMsg = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.labelFilename = new System.Windows.Forms.Label();
            this.labelTime = new System.Windows.Forms.Label();
            this.labelThreadUsages = new System.Windows.Forms.Label();
            this.labelThreadUsagesLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(5, 122);
            this.progressBar1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(490, 26);
            this.progressBar1.TabIndex = 3;
            // 
            // labelMsg
            // 
            this.labelMsg.Location = new System.Drawing.Point(5, 6);
            this.labelMsg.Name = "labelMsg";
            this.labelMsg.Size = new System.Drawing.Size(275, 21);
            this.labelMsg.TabIndex = 0;
            this.labelMsg.Text = "labelMsg";
            this.labelMsg.UseMnemonic = false;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(205, 178);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(87, 29);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // labelFilename
            // 
            this.labelFilename.AutoEllipsis = true;
            this.labelFilename.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelFilename.Location = new System.Drawing.Point(5, 28);
            this.labelFilename.Name = "labelFilename";
            this.labelFilename.Size = new System.Drawing.Size(490, 91);
            this.labelFilename.TabIndex = 2;
            this.labelFilename.Text = "labelFilename";
            this.labelFilename.UseMnemonic = false;
            // 
            // labelTime
            // 
            this.labelTime.Location = new System.Drawing.Point(365, 6);
            this.labelTime.Name = "labelTime";
            this.labelTime.Size = new System.Drawing.Size(129, 21);
            this.labelTime.TabIndex = 1;
            this.labelTime.Text = "labelTime";
            this.labelTime.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.labelTime.UseMnemonic = false;
            // 
            // labelThreadUsages
            // 
            this.labelThreadUsages.Location = new System.Drawing.Point(125, 152);
            this.labelThreadUsages.Name = "labelThreadUsages";
            this.labelThreadUsages.Size = new System.Drawing.Size(370, 21);
            this.labelThreadUsages.TabIndex = 5;
            this.labelThreadUsages.Text = "****";
            this.labelThreadUsages.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelThreadUsages.UseMnemonic = false;
            // 
            // labelThreadUsagesLabel
            // 
            this.labelThreadUsagesLabel.Location = new System.Drawing.Point(2, 152);
            this.labelThreadUsagesLabel.Name = "labelThreadUsagesLabel";
            this.labelThreadUsagesLabel.Size = new System.Drawing.Size(115, 21);
            this.labelThreadUsagesLabel.TabIndex = 4;
            this.labelThreadUsagesLabel.Text = "Thread usages:";
            this.labelThreadUsagesLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ProgressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(498, 219);
            this.ControlBox = false;
            this.Controls.Add(this.labelThreadUsagesLabel);
            this.Controls.Add(this.labelThreadUsages);
            this.Controls.Add(this.labelTime);
            this.Controls.Add(this.labelFilename);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.labelMsg);
            this.Controls.Add(this.progressBar1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Progress";
            this.Load += new System.EventHandler(this.ProgressForm_Load);
            this.Shown += new System.EventHandler(this.ProgressForm_Shown);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label labelMsg;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label labelFilename;
        private System.Windows.Forms.Label labelTime;
        private System.Windows.Forms.Label labelThreadUsages;
        private System.Windows.Forms.Label labelThreadUsagesLabel;
    }
}
