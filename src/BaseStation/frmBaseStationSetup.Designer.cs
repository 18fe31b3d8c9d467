namespace CyveVo.BaseStation
{
    partial class frmBaseStationSetup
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
            if (_bs != null)
            {
                _bs.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBaseStationSetup));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblSoftwareVersionValue = new System.Windows.Forms.Label();
            this.lblSoftwareVer = new System.Windows.Forms.Label();
            this.lblRadioIDValue = new System.Windows.Forms.Label();
            this.lblRadioID = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cmbNetworkID = new System.Windows.Forms.ComboBox();
            this.btnChangeNetworkID = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbNetworkID2 = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnShowSecondaryRoutes = new System.Windows.Forms.Button();
            this.btnRestorePrimaryRoutes = new System.Windows.Forms.Button();
            this.btnNewRoute = new System.Windows.Forms.Button();
            this.btnRestBaseStation = new System.Windows.Forms.Button();
            this.btnIntAllRoutes = new System.Windows.Forms.Button();
            this.btnShowPrimaryRoutes = new System.Windows.Forms.Button();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblSoftwareVersionValue);
            this.groupBox1.Controls.Add(this.lblSoftwareVer);
            this.groupBox1.Controls.Add(this.lblRadioIDValue);
            this.groupBox1.Controls.Add(this.lblRadioID);
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(788, 58);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Station Information";
            // 
            // lblSoftwareVersionValue
            // 
            this.lblSoftwareVersionValue.AutoSize = true;
            this.lblSoftwareVersionValue.Location = new System.Drawing.Point(657, 21);
            this.lblSoftwareVersionValue.Name = "lblSoftwareVersionValue";
            this.lblSoftwareVersionValue.Size = new System.Drawing.Size(38, 13);
            this.lblSoftwareVersionValue.TabIndex = 4;
            this.lblSoftwareVersionValue.Text = "NONE";
            // 
            // lblSoftwareVer
            // 
            this.lblSoftwareVer.AutoSize = true;
            this.lblSoftwareVer.Location = new System.Drawing.Point(570, 21);
            this.lblSoftwareVer.Name = "lblSoftwareVer";
            this.lblSoftwareVer.Size = new System.Drawing.Size(90, 13);
            this.lblSoftwareVer.TabIndex = 3;
            this.lblSoftwareVer.Text = "Software Version:";
            // 
            // lblRadioIDValue
            // 
            this.lblRadioIDValue.AutoSize = true;
            this.lblRadioIDValue.Location = new System.Drawing.Point(365, 21);
            this.lblRadioIDValue.Name = "lblRadioIDValue";
            this.lblRadioIDValue.Size = new System.Drawing.Size(38, 13);
            this.lblRadioIDValue.TabIndex = 2;
            this.lblRadioIDValue.Text = "NONE";
            // 
            // lblRadioID
            // 
            this.lblRadioID.AutoSize = true;
            this.lblRadioID.Location = new System.Drawing.Point(307, 21);
            this.lblRadioID.Name = "lblRadioID";
            this.lblRadioID.Size = new System.Drawing.Size(52, 13);
            this.lblRadioID.TabIndex = 1;
            this.lblRadioID.Text = "Radio ID:";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cmbNetworkID);
            this.panel1.Controls.Add(this.btnChangeNetworkID);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.cmbNetworkID2);
            this.panel1.Location = new System.Drawing.Point(6, 13);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(251, 30);
            this.panel1.TabIndex = 1;
            // 
            // cmbNetworkID
            // 
            this.cmbNetworkID.FormattingEnabled = true;
            this.cmbNetworkID.Location = new System.Drawing.Point(71, 3);
            this.cmbNetworkID.Name = "cmbNetworkID";
            this.cmbNetworkID.Size = new System.Drawing.Size(38, 21);
            this.cmbNetworkID.TabIndex = 1;
            // 
            // btnChangeNetworkID
            // 
            this.btnChangeNetworkID.Location = new System.Drawing.Point(163, 3);
            this.btnChangeNetworkID.Name = "btnChangeNetworkID";
            this.btnChangeNetworkID.Size = new System.Drawing.Size(63, 23);
            this.btnChangeNetworkID.TabIndex = 3;
            this.btnChangeNetworkID.Text = "Change";
            this.btnChangeNetworkID.UseVisualStyleBackColor = true;
            this.btnChangeNetworkID.Click += new System.EventHandler(this.btnChangeNetworkID_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(61, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Network ID";
            // 
            // cmbNetworkID2
            // 
            this.cmbNetworkID2.FormattingEnabled = true;
            this.cmbNetworkID2.Location = new System.Drawing.Point(110, 3);
            this.cmbNetworkID2.Name = "cmbNetworkID2";
            this.cmbNetworkID2.Size = new System.Drawing.Size(38, 21);
            this.cmbNetworkID2.TabIndex = 4;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnShowSecondaryRoutes);
            this.groupBox2.Controls.Add(this.btnRestorePrimaryRoutes);
            this.groupBox2.Controls.Add(this.btnNewRoute);
            this.groupBox2.Controls.Add(this.btnRestBaseStation);
            this.groupBox2.Controls.Add(this.btnIntAllRoutes);
            this.groupBox2.Controls.Add(this.btnShowPrimaryRoutes);
            this.groupBox2.Location = new System.Drawing.Point(12, 76);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(788, 65);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Station Process";
            // 
            // btnShowSecondaryRoutes
            // 
            this.btnShowSecondaryRoutes.Location = new System.Drawing.Point(516, 19);
            this.btnShowSecondaryRoutes.Name = "btnShowSecondaryRoutes";
            this.btnShowSecondaryRoutes.Size = new System.Drawing.Size(144, 33);
            this.btnShowSecondaryRoutes.TabIndex = 7;
            this.btnShowSecondaryRoutes.Text = "Restore Secondary Routes";
            this.btnShowSecondaryRoutes.UseVisualStyleBackColor = true;
            this.btnShowSecondaryRoutes.Click += new System.EventHandler(this.btnShowSecondaryRoutes_Click_1);
            // 
            // btnRestorePrimaryRoutes
            // 
            this.btnRestorePrimaryRoutes.Location = new System.Drawing.Point(373, 19);
            this.btnRestorePrimaryRoutes.Name = "btnRestorePrimaryRoutes";
            this.btnRestorePrimaryRoutes.Size = new System.Drawing.Size(129, 33);
            this.btnRestorePrimaryRoutes.TabIndex = 6;
            this.btnRestorePrimaryRoutes.Text = "Restore Primary Routes";
            this.btnRestorePrimaryRoutes.UseVisualStyleBackColor = true;
            this.btnRestorePrimaryRoutes.Click += new System.EventHandler(this.btnRestorePrimaryRoutes_Click);
            // 
            // btnNewRoute
            // 
            this.btnNewRoute.Location = new System.Drawing.Point(133, 19);
            this.btnNewRoute.Name = "btnNewRoute";
            this.btnNewRoute.Size = new System.Drawing.Size(106, 33);
            this.btnNewRoute.TabIndex = 5;
            this.btnNewRoute.Text = "Add New Route";
            this.btnNewRoute.UseVisualStyleBackColor = true;
            this.btnNewRoute.Click += new System.EventHandler(this.btnNewRoute_Click);
            // 
            // btnRestBaseStation
            // 
            this.btnRestBaseStation.Location = new System.Drawing.Point(674, 19);
            this.btnRestBaseStation.Name = "btnRestBaseStation";
            this.btnRestBaseStation.Size = new System.Drawing.Size(106, 33);
            this.btnRestBaseStation.TabIndex = 4;
            this.btnRestBaseStation.Text = "Reset Base Station";
            this.btnRestBaseStation.UseVisualStyleBackColor = true;
            this.btnRestBaseStation.Click += new System.EventHandler(this.btnRestBaseStation_Click);
            // 
            // btnIntAllRoutes
            // 
            this.btnIntAllRoutes.Location = new System.Drawing.Point(253, 19);
            this.btnIntAllRoutes.Name = "btnIntAllRoutes";
            this.btnIntAllRoutes.Size = new System.Drawing.Size(106, 33);
            this.btnIntAllRoutes.TabIndex = 3;
            this.btnIntAllRoutes.Text = "Initialise All Routes";
            this.btnIntAllRoutes.UseVisualStyleBackColor = true;
            this.btnIntAllRoutes.Click += new System.EventHandler(this.btnIntAllRoutes_Click);
            // 
            // btnShowPrimaryRoutes
            // 
            this.btnShowPrimaryRoutes.Location = new System.Drawing.Point(13, 19);
            this.btnShowPrimaryRoutes.Name = "btnShowPrimaryRoutes";
            this.btnShowPrimaryRoutes.Size = new System.Drawing.Size(106, 33);
            this.btnShowPrimaryRoutes.TabIndex = 2;
            this.btnShowPrimaryRoutes.Text = "Show All Routes";
            this.btnShowPrimaryRoutes.UseVisualStyleBackColor = true;
            this.btnShowPrimaryRoutes.Click += new System.EventHandler(this.btnShowAllRoutes_Click);
            // 
            // progressBar
            // 
            this.progressBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar.Location = new System.Drawing.Point(0, 156);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(812, 23);
            this.progressBar.TabIndex = 2;
            // 
            // openFileDialog
            // 
            this.openFileDialog.AddExtension = false;
            this.openFileDialog.AutoUpgradeEnabled = false;
            this.openFileDialog.CheckFileExists = false;
            this.openFileDialog.Filter = "Route files (*.sbd;*.spd)|*.sbd;*.spd|All files (*.*)|*.*";
            this.openFileDialog.SupportMultiDottedExtensions = true;
            // 
            // frmBaseStationSetup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(812, 179);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmBaseStationSetup";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Base Station Setup";
            this.Load += new System.EventHandler(this.frmBaseStationSetup_Load);
            this.Shown += new System.EventHandler(this.frmBaseStationSetup_Shown);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox cmbNetworkID;
        private System.Windows.Forms.Label lblSoftwareVer;
        private System.Windows.Forms.Label lblRadioIDValue;
        private System.Windows.Forms.Label lblRadioID;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnChangeNetworkID;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblSoftwareVersionValue;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btnRestBaseStation;
        private System.Windows.Forms.Button btnIntAllRoutes;
        private System.Windows.Forms.Button btnShowPrimaryRoutes;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Button btnNewRoute;
        private System.Windows.Forms.ComboBox cmbNetworkID2;
        private System.Windows.Forms.Button btnShowSecondaryRoutes;
        private System.Windows.Forms.Button btnRestorePrimaryRoutes;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
    }
}
