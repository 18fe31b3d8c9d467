namespace CyveVo.BaseStation
{
    partial class NewRoute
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
            this.label1 = new System.Windows.Forms.Label();
            this.txtNode1 = new System.Windows.Forms.TextBox();
            this.txtNode2 = new System.Windows.Forms.TextBox();
            this.txtNode3 = new System.Windows.Forms.TextBox();
            this.txtNode4 = new System.Windows.Forms.TextBox();
            this.txtNode5 = new System.Windows.Forms.TextBox();
            this.btnAddRoute = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(330, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Radio IDs of the route, destination first (12 hex digits, up to 5):";
            // 
            // txtNode1
            // 
            this.txtNode1.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtNode1.Location = new System.Drawing.Point(15, 30);
            this.txtNode1.MaxLength = 12;
            this.txtNode1.Name = "txtNode1";
            this.txtNode1.Size = new System.Drawing.Size(100, 20);
            this.txtNode1.TabIndex = 1;
            // 
            // txtNode2
            // 
            this.txtNode2.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtNode2.Location = new System.Drawing.Point(121, 30);
            this.txtNode2.MaxLength = 12;
            this.txtNode2.Name = "txtNode2";
            this.txtNode2.Size = new System.Drawing.Size(100, 20);
            this.txtNode2.TabIndex = 2;
            // 
            // txtNode3
            // 
            this.txtNode3.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtNode3.Location = new System.Drawing.Point(227, 30);
            this.txtNode3.MaxLength = 12;
            this.txtNode3.Name = "txtNode3";
            this.txtNode3.Size = new System.Drawing.Size(100, 20);
            this.txtNode3.TabIndex = 3;
            // 
            // txtNode4
            // 
            this.txtNode4.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtNode4.Location = new System.Drawing.Point(333, 30);
            this.txtNode4.MaxLength = 12;
            this.txtNode4.Name = "txtNode4";
            this.txtNode4.Size = new System.Drawing.Size(100, 20);
            this.txtNode4.TabIndex = 4;
            // 
            // txtNode5
            // 
            this.txtNode5.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtNode5.Location = new System.Drawing.Point(439, 30);
            this.txtNode5.MaxLength = 12;
            this.txtNode5.Name = "txtNode5";
            this.txtNode5.Size = new System.Drawing.Size(100, 20);
            this.txtNode5.TabIndex = 5;
            // 
            // btnAddRoute
            // 
            this.btnAddRoute.Location = new System.Drawing.Point(352, 62);
            this.btnAddRoute.Name = "btnAddRoute";
            this.btnAddRoute.Size = new System.Drawing.Size(90, 27);
            this.btnAddRoute.TabIndex = 6;
            this.btnAddRoute.Text = "Add Route";
            this.btnAddRoute.UseVisualStyleBackColor = true;
            this.btnAddRoute.Click += new System.EventHandler(this.btnAddRoute_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(449, 62);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 27);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // NewRoute
            // 
            this.AcceptButton = this.btnAddRoute;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(554, 101);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnAddRoute);
            this.Controls.Add(this.txtNode5);
            this.Controls.Add(this.txtNode4);
            this.Controls.Add(this.txtNode3);
            this.Controls.Add(this.txtNode2);
            this.Controls.Add(this.txtNode1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewRoute";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add New Route";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtNode1;
        private System.Windows.Forms.TextBox txtNode2;
        private System.Windows.Forms.TextBox txtNode3;
        private System.Windows.Forms.TextBox txtNode4;
        private System.Windows.Forms.TextBox txtNode5;
        private System.Windows.Forms.Button btnAddRoute;
        private System.Windows.Forms.Button btnCancel;
    }
}
