namespace CyveVo.BaseStation
{
    partial class frmActiveRoutesDetail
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
            this.lvRoutes = new System.Windows.Forms.ListView();
            this.colType = new System.Windows.Forms.ColumnHeader();
            this.colRoute = new System.Windows.Forms.ColumnHeader();
            this.colRadioID = new System.Windows.Forms.ColumnHeader();
            this.colStation = new System.Windows.Forms.ColumnHeader();
            this.colField3 = new System.Windows.Forms.ColumnHeader();
            this.colField4 = new System.Windows.Forms.ColumnHeader();
            this.colField5 = new System.Windows.Forms.ColumnHeader();
            this.colNodes = new System.Windows.Forms.ColumnHeader();
            this.colHops = new System.Windows.Forms.ColumnHeader();
            this.btnRemoveRoute = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lvRoutes
            // 
            this.lvRoutes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvRoutes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colType,
            this.colRoute,
            this.colRadioID,
            this.colStation,
            this.colField3,
            this.colField4,
            this.colField5,
            this.colNodes,
            this.colHops});
            this.lvRoutes.FullRowSelect = true;
            this.lvRoutes.HideSelection = false;
            this.lvRoutes.Location = new System.Drawing.Point(12, 12);
            this.lvRoutes.MultiSelect = false;
            this.lvRoutes.Name = "lvRoutes";
            this.lvRoutes.Size = new System.Drawing.Size(788, 300);
            this.lvRoutes.TabIndex = 0;
            this.lvRoutes.UseCompatibleStateImageBehavior = false;
            this.lvRoutes.View = System.Windows.Forms.View.Details;
            // 
            // colType
            // 
            this.colType.Text = "Type";
            this.colType.Width = 70;
            // 
            // colRoute
            // 
            this.colRoute.Text = "Route";
            this.colRoute.Width = 45;
            // 
            // colRadioID
            // 
            this.colRadioID.Text = "Radio ID";
            this.colRadioID.Width = 100;
            // 
            // colStation
            // 
            this.colStation.Text = "Station";
            this.colStation.Width = 120;
            // 
            // colField3
            // 
            this.colField3.Text = "Field 3";
            this.colField3.Width = 50;
            // 
            // colField4
            // 
            this.colField4.Text = "Field 4";
            this.colField4.Width = 50;
            // 
            // colField5
            // 
            this.colField5.Text = "Field 5";
            this.colField5.Width = 50;
            // 
            // colNodes
            // 
            this.colNodes.Text = "Nodes";
            this.colNodes.Width = 45;
            // 
            // colHops
            // 
            this.colHops.Text = "Hops";
            this.colHops.Width = 250;
            // 
            // btnRemoveRoute
            // 
            this.btnRemoveRoute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemoveRoute.Location = new System.Drawing.Point(680, 320);
            this.btnRemoveRoute.Name = "btnRemoveRoute";
            this.btnRemoveRoute.Size = new System.Drawing.Size(120, 33);
            this.btnRemoveRoute.TabIndex = 1;
            this.btnRemoveRoute.Text = "Remove Route";
            this.btnRemoveRoute.UseVisualStyleBackColor = true;
            this.btnRemoveRoute.Click += new System.EventHandler(this.btnRemoveRoute_Click);
            // 
            // frmActiveRoutesDetail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(812, 365);
            this.Controls.Add(this.btnRemoveRoute);
            this.Controls.Add(this.lvRoutes);
            this.Name = "frmActiveRoutesDetail";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Active Routes";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView lvRoutes;
        private System.Windows.Forms.ColumnHeader colType;
        private System.Windows.Forms.ColumnHeader colRoute;
        private System.Windows.Forms.ColumnHeader colRadioID;
        private System.Windows.Forms.ColumnHeader colStation;
        private System.Windows.Forms.ColumnHeader colField3;
        private System.Windows.Forms.ColumnHeader colField4;
        private System.Windows.Forms.ColumnHeader colField5;
        private System.Windows.Forms.ColumnHeader colNodes;
        private System.Windows.Forms.ColumnHeader colHops;
        private System.Windows.Forms.Button btnRemoveRoute;
    }
}
