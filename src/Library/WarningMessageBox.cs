/*
 * A reusable warning window. Each set of Message appends a line to a read-only text box instead of
 * replacing its text. OK clears the text and hides the form. The user's close box only hides it
 * and keeps the text, so one instance can be shown again and again.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace CyveVo.Library
{
    public class WarningMessageBox : Form
    {
        private System.ComponentModel.IContainer components;
        private Button btnOK;
        private TextBox textDisplay;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WarningMessageBox));
            this.textDisplay = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textDisplay
            // 
            this.textDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textDisplay.BackColor = System.Drawing.SystemColors.Control;
            this.textDisplay.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textDisplay.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.textDisplay.Location = new System.Drawing.Point(2, 2);
            this.textDisplay.Multiline = true;
            this.textDisplay.Name = "textDisplay";
            this.textDisplay.ReadOnly = true;
            this.textDisplay.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textDisplay.Size = new System.Drawing.Size(465, 246);
            this.textDisplay.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnOK.Location = new System.Drawing.Point(193, 254);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(68, 28);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // WarningMessageBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(469, 294);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.textDisplay);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "WarningMessageBox";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Warning";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WarningMessageBox_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        public WarningMessageBox()
        {
            InitializeComponent();
        }
        public String Message
        {
            // Set-only. After appending, it scrolls to the caret and then moves the caret back to
            // the start of the text.
            set
            {
                textDisplay.Text += value + Environment.NewLine;
                textDisplay.Refresh();
                textDisplay.ScrollToCaret();
                textDisplay.SelectionStart = 0;
            }
        }
        public void MessageClear()
        {
            textDisplay.Text = "";
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            MessageClear();
            this.Visible = false;
        }

        private void WarningMessageBox_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only closes started by the user are cancelled, so closes for other reasons, such as
            // the application exiting, go ahead.
            if (CloseReason.UserClosing == e.CloseReason)
            {
                e.Cancel = true;
                this.Visible = false;
            }
        }
    }
}
