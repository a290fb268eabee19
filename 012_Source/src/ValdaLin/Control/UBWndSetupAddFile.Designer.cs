namespace ValdaLin.Control
{
    partial class UBWndSetupAddFile
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label3 = new System.Windows.Forms.Label();
            this.txtFile = new UBBorderTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtName = new UBBorderTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lstIcon = new UBIconChooser();
            this.SuspendLayout();
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("맑은 고딕", 9F, System.Drawing.FontStyle.Bold);
            this.label3.Location = new System.Drawing.Point(20, 184);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(71, 15);
            this.label3.TabIndex = 9;
            this.label3.Text = "아이콘 선택";
            // 
            // txtFile
            // 
            this.txtFile.EmptyString = null;
            this.txtFile.Location = new System.Drawing.Point(20, 142);
            this.txtFile.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtFile.MaxLength = 32767;
            this.txtFile.Multiline = false;
            this.txtFile.Name = "txtFile";
            this.txtFile.Size = new System.Drawing.Size(303, 30);
            this.txtFile.TabIndex = 8;
            this.txtFile.UseSystemPasswordChar = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("맑은 고딕", 9F, System.Drawing.FontStyle.Bold);
            this.label2.Location = new System.Drawing.Point(20, 116);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 15);
            this.label2.TabIndex = 7;
            this.label2.Text = "파일 위치";
            // 
            // txtName
            // 
            this.txtName.EmptyString = null;
            this.txtName.Location = new System.Drawing.Point(20, 74);
            this.txtName.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtName.MaxLength = 32767;
            this.txtName.Multiline = false;
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(388, 30);
            this.txtName.TabIndex = 6;
            this.txtName.UseSystemPasswordChar = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("맑은 고딕", 9F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(20, 48);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 15);
            this.label1.TabIndex = 5;
            this.label1.Text = "파일 이름";
            // 
            // lstIcon
            // 
            this.lstIcon.BackColor = System.Drawing.Color.FromArgb(250, 251, 253);
            this.lstIcon.Location = new System.Drawing.Point(20, 210);
            this.lstIcon.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.lstIcon.Name = "lstIcon";
            this.lstIcon.Size = new System.Drawing.Size(388, 46);
            this.lstIcon.TabIndex = 12;
            // 
            // UBWndSetupAddFile
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(250, 251, 253);
            this.ClientSize = new System.Drawing.Size(428, 346);
            this.Controls.Add(this.lstIcon);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtFile);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.label1);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("맑은 고딕", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "UBWndSetupAddFile";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "파일 등록";
            this.Shown += new System.EventHandler(this.UBWndSetupAddFile_Shown);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.UBWndSetupAddFile_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.UBWndSetupAddFile_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.UBWndSetupAddFile_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.UBWndSetupAddFile_MouseUp);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label3;
        private UBBorderTextBox txtFile;
        private System.Windows.Forms.Label label2;
        private UBBorderTextBox txtName;
        private System.Windows.Forms.Label label1;
        private UBIconChooser lstIcon;
    }
}
