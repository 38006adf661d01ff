namespace AlbeTix.AudioConv {
    partial class BxAudConvConfigPanelList {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.tblpanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// tblpanel1
			// 
			this.tblpanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tblpanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tblpanel1.ColumnCount = 1;
			this.tblpanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tblpanel1.Location = new System.Drawing.Point(0, 0);
			this.tblpanel1.Name = "tblpanel1";
			this.tblpanel1.RowCount = 1;
			this.tblpanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblpanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
			this.tblpanel1.Size = new System.Drawing.Size(65, 22);
			this.tblpanel1.TabIndex = 0;
			// 
			// BxAudConvConfigPanelList
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(65, 28);
			this.ControlBox = false;
			this.Controls.Add(this.tblpanel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BxAudConvConfigPanelList";
			this.Text = "BxAudConvConfigList";
			this.Load += new System.EventHandler(this.BxAudConvConfigPanelList_Load);
			this.Shown += new System.EventHandler(this.BxAudConvConfigPanelList_Shown);
			this.ResumeLayout(false);

        }

        #endregion

		private System.Windows.Forms.TableLayoutPanel tblpanel1;
		private System.Windows.Forms.ToolTip toolTip1;

    }
}
