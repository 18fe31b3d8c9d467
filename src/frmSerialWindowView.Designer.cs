namespace CyveVo
{
    partial class frmSerialWindowView
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.RichTextBox rtbSerial;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                _listener.Close();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.rtbSerial = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // rtbSerial
            // 
            this.rtbSerial.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbSerial.Location = new System.Drawing.Point(0, 0);
            this.rtbSerial.Name = "rtbSerial";
            this.rtbSerial.ReadOnly = true;
            this.rtbSerial.Size = new System.Drawing.Size(600, 400);
            this.rtbSerial.TabIndex = 0;
            this.rtbSerial.Text = "";
            // 
            // frmSerialWindowView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(600, 400);
            this.Controls.Add(this.rtbSerial);
            this.Name = "frmSerialWindowView";
            this.Text = "Serial Communication";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmSerialWindowView_FormClosing);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
