namespace YakitoriAudioConverter
{
	partial class ConvOptionForm
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label labelInputFormat;
		private System.Windows.Forms.ComboBox cbInputFormat;
		private System.Windows.Forms.Label labelOutputFormat;
		private System.Windows.Forms.ComboBox cbOutputFormat;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnConvert;
		private System.Windows.Forms.Label labelOutputFolder;
		private System.Windows.Forms.CheckBox checkOverwriteFile;
		private System.Windows.Forms.Button btnSelectOutputFolder;
		private System.Windows.Forms.CheckBox checkSameAsInputFolder;
		private System.Windows.Forms.Button btnClearList;
		private System.Windows.Forms.NumericUpDown numUdMaxThreads;
		private System.Windows.Forms.Label labelMaxThreads;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.CheckBox checkCreateSubFolders;
		private System.Windows.Forms.ComboBox cbOutputFolder;

		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.labelInputFormat = new System.Windows.Forms.Label();
			this.cbInputFormat = new System.Windows.Forms.ComboBox();
			this.labelOutputFormat = new System.Windows.Forms.Label();
			this.cbOutputFormat = new System.Windows.Forms.ComboBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnConvert = new System.Windows.Forms.Button();
			this.labelOutputFolder = new System.Windows.Forms.Label();
			this.checkOverwriteFile = new System.Windows.Forms.CheckBox();
			this.btnSelectOutputFolder = new System.Windows.Forms.Button();
			this.checkSameAsInputFolder = new System.Windows.Forms.CheckBox();
			this.btnClearList = new System.Windows.Forms.Button();
			this.numUdMaxThreads = new System.Windows.Forms.NumericUpDown();
			this.labelMaxThreads = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip( this.components );
			this.checkCreateSubFolders = new System.Windows.Forms.CheckBox();
			this.cbOutputFolder = new System.Windows.Forms.ComboBox();
			((System.ComponentModel.ISupportInitialize)( this.numUdMaxThreads ) ).BeginInit();
			this.SuspendLayout();
			// 
			// labelInputFormat
			// 
			this.labelInputFormat.AutoSize = true;
			this.labelInputFormat.Location = new System.Drawing.Point( 5, 46 );
			this.labelInputFormat.Name = "labelInputFormat";
			this.labelInputFormat.Size = new System.Drawing.Size( 77, 15 );
			this.labelInputFormat.TabIndex = 2;
			this.labelInputFormat.Text = "Input format:";
			// 
			// cbInputFormat
			// 
			this.cbInputFormat.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
						| System.Windows.Forms.AnchorStyles.Right ) ) );
			this.cbInputFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbInputFormat.FormattingEnabled = true;
			this.cbInputFormat.Location = new System.Drawing.Point( 5, 65 );
			this.cbInputFormat.Margin = new System.Windows.Forms.Padding( 3, 4, 3, 4 );
			this.cbInputFormat.Name = "cbInputFormat";
			this.cbInputFormat.Size = new System.Drawing.Size( 265, 23 );
			this.cbInputFormat.TabIndex = 3;
			this.cbInputFormat.SelectedIndexChanged += new System.EventHandler( this.cbInputFormat_SelectedIndexChanged );
			this.cbInputFormat.EnabledChanged += new System.EventHandler( this.cbInputFormat_EnabledChanged );
			// 
			// labelOutputFormat
			// 
			this.labelOutputFormat.AutoSize = true;
			this.labelOutputFormat.Location = new System.Drawing.Point( 5, 94 );
			this.labelOutputFormat.Name = "labelOutputFormat";
			this.labelOutputFormat.Size = new System.Drawing.Size( 87, 15 );
			this.labelOutputFormat.TabIndex = 4;
			this.labelOutputFormat.Text = "Output format:";
			// 
			// cbOutputFormat
			// 
			this.cbOutputFormat.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
						| System.Windows.Forms.AnchorStyles.Right ) ) );
			this.cbOutputFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbOutputFormat.FormattingEnabled = true;
			this.cbOutputFormat.Location = new System.Drawing.Point( 5, 115 );
			this.cbOutputFormat.Margin = new System.Windows.Forms.Padding( 3, 4, 3, 4 );
			this.cbOutputFormat.Name = "cbOutputFormat";
			this.cbOutputFormat.Size = new System.Drawing.Size( 265, 23 );
			this.cbOutputFormat.Sorted = true;
			this.cbOutputFormat.TabIndex = 5;
			this.cbOutputFormat.SelectedIndexChanged += new System.EventHandler( this.cbOutputFormat_SelectedIndexChanged );
			// 
			// panel1
			// 
			this.panel1.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
						| System.Windows.Forms.AnchorStyles.Left )
						| System.Windows.Forms.AnchorStyles.Right ) ) );
			this.panel1.AutoScroll = true;
			this.panel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.panel1.BackColor = System.Drawing.SystemColors.Control;
			this.panel1.Location = new System.Drawing.Point( 0, 271 );
			this.panel1.Margin = new System.Windows.Forms.Padding( 3, 4, 3, 4 );
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size( 287, 214 );
			this.panel1.TabIndex = 14;
			// 
			// btnConvert
			// 
			this.btnConvert.Location = new System.Drawing.Point( 5, 9 );
			this.btnConvert.Margin = new System.Windows.Forms.Padding( 3, 4, 3, 4 );
			this.btnConvert.Name = "btnConvert";
			this.btnConvert.Size = new System.Drawing.Size( 99, 29 );
			this.btnConvert.TabIndex = 0;
			this.btnConvert.Text = "Convert";
			this.btnConvert.UseVisualStyleBackColor = true;
			this.btnConvert.Click += new System.EventHandler( this.btnConvert_Click );
			// 
			// labelOutputFolder
			// 
			this.labelOutputFolder.AutoSize = true;
			this.labelOutputFolder.Location = new System.Drawing.Point( 5, 144 );
			this.labelOutputFolder.Name = "labelOutputFolder";
			this.labelOutputFolder.Size = new System.Drawing.Size( 82, 15 );
			this.labelOutputFolder.TabIndex = 6;
			this.labelOutputFolder.Text = "Output folder:";
			// 
			// checkOverwriteFile
			// 
			this.checkOverwriteFile.AutoSize = true;
			this.checkOverwriteFile.Location = new System.Drawing.Point( 12, 212 );
			this.checkOverwriteFile.Margin = new System.Windows.Forms.Padding( 3, 4, 3, 4 );
			this.checkOverwriteFile.Name = "checkOverwriteFile";
			this.checkOverwriteFile.Size = new System.Drawing.Size( 77, 19 );
			this.checkOverwriteFile.TabIndex = 10;
			this.checkOverwriteFile.Text = "Overwrite";
			this.checkOverwriteFile.UseVisualStyleBackColor = true;
			this.checkOverwriteFile.CheckedChanged += new System.EventHandler( this.checkOverwriteFile_CheckedChanged );
			// 
			// btnSelectOutputFolder
			// 
			this.btnSelectOutputFolder.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.btnSelectOutputFolder.Location = new System.Drawing.Point( 259, 181 );
			this.btnSelectOutputFolder.Margin = new System.Windows.Forms.Padding( 3, 4, 3, 4 );
			this.btnSelectOutputFolder.Name = "btnSelectOutputFolder";
			this.btnSelectOutputFolder.Size = new System.Drawing.Size( 28, 29 );
			this.btnSelectOutputFolder.TabIndex = 9;
			this.btnSelectOutputFolder.UseVisualStyleBackColor = true;
			this.btnSelectOutputFolder.Click += new System.EventHandler( this.btnSelectOutputFolder_Click );
			// 
			// checkSameAsInputFolder
			// 
			this.checkSameAsInputFolder.AutoSize = true;
			this.checkSameAsInputFolder.Location = new System.Drawing.Point( 12, 162 );
			this.checkSameAsInputFolder.Margin = new System.Windows.Forms.Padding( 3, 4, 3, 4 );
			this.checkSameAsInputFolder.Name = "checkSameAsInputFolder";
			this.checkSameAsInputFolder.Size = new System.Drawing.Size( 134, 19 );
			this.checkSameAsInputFolder.TabIndex = 7;
			this.checkSameAsInputFolder.Text = "Same as input folder";
			this.checkSameAsInputFolder.UseVisualStyleBackColor = true;
			this.checkSameAsInputFolder.CheckedChanged += new System.EventHandler( this.checkSameAsInputFolder_CheckedChanged );
			// 
			// btnClearList
			// 
			this.btnClearList.Location = new System.Drawing.Point( 119, 9 );
			this.btnClearList.Margin = new System.Windows.Forms.Padding( 3, 4, 3, 4 );
			this.btnClearList.Name = "btnClearList";
			this.btnClearList.Size = new System.Drawing.Size( 99, 29 );
			this.btnClearList.TabIndex = 1;
			this.btnClearList.Text = "Clear list";
			this.btnClearList.UseVisualStyleBackColor = true;
			this.btnClearList.Click += new System.EventHandler( this.btnClearList_Click );
			// 
			// numUdMaxThreads
			// 
			this.numUdMaxThreads.Location = new System.Drawing.Point( 119, 236 );
			this.numUdMaxThreads.Margin = new System.Windows.Forms.Padding( 3, 4, 3, 4 );
			this.numUdMaxThreads.Maximum = new decimal( new int[] {
            16,
            0,
            0,
            0} );
			this.numUdMaxThreads.Minimum = new decimal( new int[] {
            1,
            0,
            0,
            0} );
			this.numUdMaxThreads.Name = "numUdMaxThreads";
			this.numUdMaxThreads.Size = new System.Drawing.Size( 55, 23 );
			this.numUdMaxThreads.TabIndex = 13;
			this.numUdMaxThreads.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numUdMaxThreads.Value = new decimal( new int[] {
            1,
            0,
            0,
            0} );
			this.numUdMaxThreads.ValueChanged += new System.EventHandler( this.numUdMaxThreads_ValueChanged );
			// 
			// labelMaxThreads
			// 
			this.labelMaxThreads.AutoSize = true;
			this.labelMaxThreads.Location = new System.Drawing.Point( 5, 238 );
			this.labelMaxThreads.Name = "labelMaxThreads";
			this.labelMaxThreads.Size = new System.Drawing.Size( 74, 15 );
			this.labelMaxThreads.TabIndex = 12;
			this.labelMaxThreads.Text = "Max threads:";
			// 
			// checkCreateSubFolders
			// 
			this.checkCreateSubFolders.AutoSize = true;
			this.checkCreateSubFolders.Location = new System.Drawing.Point( 95, 212 );
			this.checkCreateSubFolders.Margin = new System.Windows.Forms.Padding( 3, 4, 3, 4 );
			this.checkCreateSubFolders.Name = "checkCreateSubFolders";
			this.checkCreateSubFolders.Size = new System.Drawing.Size( 118, 19 );
			this.checkCreateSubFolders.TabIndex = 11;
			this.checkCreateSubFolders.Text = "Create subfolders";
			this.checkCreateSubFolders.UseVisualStyleBackColor = true;
			this.checkCreateSubFolders.CheckedChanged += new System.EventHandler( this.checkCreateSubFolders_CheckedChanged );
			// 
			// cbOutputFolder
			// 
			this.cbOutputFolder.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
						| System.Windows.Forms.AnchorStyles.Right ) ) );
			this.cbOutputFolder.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
			this.cbOutputFolder.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystemDirectories;
			this.cbOutputFolder.DropDownHeight = 100;
			this.cbOutputFolder.DropDownWidth = 200;
			this.cbOutputFolder.IntegralHeight = false;
			this.cbOutputFolder.ItemHeight = 15;
			this.cbOutputFolder.Location = new System.Drawing.Point( 12, 185 );
			this.cbOutputFolder.Name = "cbOutputFolder";
			this.cbOutputFolder.Size = new System.Drawing.Size( 231, 23 );
			this.cbOutputFolder.TabIndex = 8;
			this.cbOutputFolder.TextChanged += new System.EventHandler( this.cbOutputFolder_TextChanged );
			// 
			// ConvOptionForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 7F, 15F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size( 289, 486 );
			this.ControlBox = false;
			this.Controls.Add( this.cbOutputFolder );
			this.Controls.Add( this.checkCreateSubFolders );
			this.Controls.Add( this.checkSameAsInputFolder );
			this.Controls.Add( this.numUdMaxThreads );
			this.Controls.Add( this.labelMaxThreads );
			this.Controls.Add( this.btnClearList );
			this.Controls.Add( this.labelOutputFolder );
			this.Controls.Add( this.checkOverwriteFile );
			this.Controls.Add( this.btnSelectOutputFolder );
			this.Controls.Add( this.btnConvert );
			this.Controls.Add( this.panel1 );
			this.Controls.Add( this.cbOutputFormat );
			this.Controls.Add( this.labelOutputFormat );
			this.Controls.Add( this.cbInputFormat );
			this.Controls.Add( this.labelInputFormat );
			this.Font = new System.Drawing.Font( "Segoe UI", 9F );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Margin = new System.Windows.Forms.Padding( 3, 4, 3, 4 );
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ConvOptionForm";
			this.Text = "ConvOptionForm";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.ConvOptionForm_FormClosing );
			this.Load += new System.EventHandler( this.ConvOptionForm_Load );
			this.Shown += new System.EventHandler( this.ConvOptionForm_Shown );
			((System.ComponentModel.ISupportInitialize)( this.numUdMaxThreads ) ).EndInit();
			this.ResumeLayout( false );
			this.PerformLayout();

		}
		#endregion
	}

}
