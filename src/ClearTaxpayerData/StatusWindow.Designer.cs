namespace ClearTaxpayerData
{
    partial class StatusWindow
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.statusListBox = new System.Windows.Forms.ListBox();
            this.btnGenLogFile = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.checkBoxSave = new System.Windows.Forms.CheckBox();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.SuspendLayout();
            // 
            // statusListBox
            // 
            this.statusListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.statusListBox.FormattingEnabled = true;
            this.statusListBox.HorizontalScrollbar = true;
            this.statusListBox.Location = new System.Drawing.Point(13, 13);
            this.statusListBox.Name = "statusListBox";
            this.statusListBox.Size = new System.Drawing.Size(514, 485);
            this.statusListBox.TabIndex = 0;
            // 
            // btnGenLogFile
            // 
            this.btnGenLogFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGenLogFile.Location = new System.Drawing.Point(394, 522);
            this.btnGenLogFile.Name = "btnGenLogFile";
            this.btnGenLogFile.Size = new System.Drawing.Size(85, 23);
            this.btnGenLogFile.TabIndex = 1;
            this.btnGenLogFile.Text = "Gen Log File";
            this.btnGenLogFile.UseVisualStyleBackColor = true;
            this.btnGenLogFile.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnExit
            // 
            this.btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnExit.Location = new System.Drawing.Point(236, 522);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(75, 23);
            this.btnExit.TabIndex = 1;
            this.btnExit.Text = "Exit";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // checkBoxSave
            // 
            this.checkBoxSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxSave.AutoSize = true;
            this.checkBoxSave.Location = new System.Drawing.Point(40, 522);
            this.checkBoxSave.Name = "checkBoxSave";
            this.checkBoxSave.Size = new System.Drawing.Size(96, 17);
            this.checkBoxSave.TabIndex = 2;
            this.checkBoxSave.Text = "Save To A File";
            this.checkBoxSave.UseVisualStyleBackColor = true;
            this.checkBoxSave.CheckedChanged += new System.EventHandler(this.checkBoxSave_CheckedChanged);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.FileName = "MireRex ClearTaxpayer Data.log";
            this.saveFileDialog1.Filter = "Text Document (*.txt)|*.txt|Log (*.log)|*.log";
            this.saveFileDialog1.FilterIndex = 2;
            this.saveFileDialog1.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            // 
            // StatusWindow
            // 
            this.AcceptButton = this.btnGenLogFile;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnExit;
            this.ClientSize = new System.Drawing.Size(539, 567);
            this.Controls.Add(this.checkBoxSave);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnGenLogFile);
            this.Controls.Add(this.statusListBox);
            this.Name = "StatusWindow";
            this.Text = "Tax Return Deletion Status";
            this.Load += new System.EventHandler(this.StatusWindow_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListBox statusListBox;
        private System.Windows.Forms.Button btnGenLogFile;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.CheckBox checkBoxSave;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
    }
}
