namespace CyveVo
{
    partial class frmConfigure
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.grpComs = new System.Windows.Forms.GroupBox();
            this.lblComType = new System.Windows.Forms.Label();
            this.cmbComType = new System.Windows.Forms.ComboBox();
            this.lblMode = new System.Windows.Forms.Label();
            this.rbDirect = new System.Windows.Forms.RadioButton();
            this.rbRadio = new System.Windows.Forms.RadioButton();
            this.lblBaudRate = new System.Windows.Forms.Label();
            this.cmbBaudRate = new System.Windows.Forms.ComboBox();
            this.chkUseCOMNetworkCode = new System.Windows.Forms.CheckBox();
            this.txtCOMNetworkCode = new System.Windows.Forms.TextBox();
            this.grpDownload = new System.Windows.Forms.GroupBox();
            this.lblDownloadInterval = new System.Windows.Forms.Label();
            this.cmbDownloadInterval = new System.Windows.Forms.ComboBox();
            this.lblDownloadIntervalMinutes = new System.Windows.Forms.Label();
            this.nudDownloadIntervalMinutes = new System.Windows.Forms.NumericUpDown();
            this.lblFastDownloadInterval = new System.Windows.Forms.Label();
            this.nudFastDownloadInterval = new System.Windows.Forms.NumericUpDown();
            this.chkWarningBox = new System.Windows.Forms.CheckBox();
            this.grpFrost = new System.Windows.Forms.GroupBox();
            this.lblLowerFrostThreshold = new System.Windows.Forms.Label();
            this.txtLowerFrostThreshold = new System.Windows.Forms.TextBox();
            this.lblUpperFrostThreshold = new System.Windows.Forms.Label();
            this.txtUpperFrostThreshold = new System.Windows.Forms.TextBox();
            this.lblFrostWarning = new System.Windows.Forms.Label();
            this.txtFrostWarning = new System.Windows.Forms.TextBox();
            this.lblFrostCritical = new System.Windows.Forms.Label();
            this.txtFrostCritical = new System.Windows.Forms.TextBox();
            this.lblFrostReArm = new System.Windows.Forms.Label();
            this.txtFrostReArm = new System.Windows.Forms.TextBox();
            this.lblFrostAlertNumber = new System.Windows.Forms.Label();
            this.txtFrostAlertNumber = new System.Windows.Forms.TextBox();
            this.grpEmail = new System.Windows.Forms.GroupBox();
            this.chkAllowEmail = new System.Windows.Forms.CheckBox();
            this.lblClientsEmailAddress = new System.Windows.Forms.Label();
            this.txtClientsEmailAddress = new System.Windows.Forms.TextBox();
            this.lblNameInEmailSubject = new System.Windows.Forms.Label();
            this.txtNameInEmailSubject = new System.Windows.Forms.TextBox();
            this.lblSMTPHost = new System.Windows.Forms.Label();
            this.txtSMTPHost = new System.Windows.Forms.TextBox();
            this.lblSMTPPort = new System.Windows.Forms.Label();
            this.txtSMTPPort = new System.Windows.Forms.TextBox();
            this.lblSMTPUser = new System.Windows.Forms.Label();
            this.txtSMTPUser = new System.Windows.Forms.TextBox();
            this.lblSMTPPassword = new System.Windows.Forms.Label();
            this.txtSMTPPassword = new System.Windows.Forms.TextBox();
            this.lblSMTPFromAddress = new System.Windows.Forms.Label();
            this.txtSMTPFromAddress = new System.Windows.Forms.TextBox();
            this.grpAquaflex = new System.Windows.Forms.GroupBox();
            this.rbAquaflexDefault = new System.Windows.Forms.RadioButton();
            this.lblAquaflexDefaultValue = new System.Windows.Forms.Label();
            this.rbAquaflexUser = new System.Windows.Forms.RadioButton();
            this.txtAquaflexDatabase = new System.Windows.Forms.TextBox();
            this.btnBrowseAquaflex = new System.Windows.Forms.Button();
            this.grpIPEndPoint = new System.Windows.Forms.GroupBox();
            this.lblNetwork = new System.Windows.Forms.Label();
            this.cmbNetwork = new System.Windows.Forms.ComboBox();
            this.lblNetworkName = new System.Windows.Forms.Label();
            this.txtNetworkName = new System.Windows.Forms.TextBox();
            this.lblNetworkCode = new System.Windows.Forms.Label();
            this.txtNetworkCode = new System.Windows.Forms.TextBox();
            this.lblIPNumber = new System.Windows.Forms.Label();
            this.txtIPNumber = new System.Windows.Forms.TextBox();
            this.lblPort = new System.Windows.Forms.Label();
            this.txtPort = new System.Windows.Forms.TextBox();
            this.btnAddIPEndPoint = new System.Windows.Forms.Button();
            this.grpSetup = new System.Windows.Forms.GroupBox();
            this.btnFieldStationSetup = new System.Windows.Forms.Button();
            this.btnBaseStationSetup = new System.Windows.Forms.Button();
            this.btnNetworkDatabase = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.grpComs.SuspendLayout();
            this.grpDownload.SuspendLayout();
            this.grpFrost.SuspendLayout();
            this.grpEmail.SuspendLayout();
            this.grpAquaflex.SuspendLayout();
            this.grpIPEndPoint.SuspendLayout();
            this.grpSetup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDownloadIntervalMinutes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFastDownloadInterval)).BeginInit();
            this.SuspendLayout();
            // 
            // grpComs
            // 
            this.grpComs.Controls.Add(this.lblComType);
            this.grpComs.Controls.Add(this.cmbComType);
            this.grpComs.Controls.Add(this.lblMode);
            this.grpComs.Controls.Add(this.rbDirect);
            this.grpComs.Controls.Add(this.rbRadio);
            this.grpComs.Controls.Add(this.lblBaudRate);
            this.grpComs.Controls.Add(this.cmbBaudRate);
            this.grpComs.Controls.Add(this.chkUseCOMNetworkCode);
            this.grpComs.Controls.Add(this.txtCOMNetworkCode);
            this.grpComs.Location = new System.Drawing.Point(12, 12);
            this.grpComs.Name = "grpComs";
            this.grpComs.Size = new System.Drawing.Size(330, 135);
            this.grpComs.TabIndex = 0;
            this.grpComs.TabStop = false;
            this.grpComs.Text = "Communication";
            // 
            // lblComType
            // 
            this.lblComType.AutoSize = true;
            this.lblComType.Location = new System.Drawing.Point(10, 22);
            this.lblComType.Name = "lblComType";
            this.lblComType.Size = new System.Drawing.Size(48, 13);
            this.lblComType.Text = "Com Port";
            // 
            // cmbComType
            // 
            this.cmbComType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbComType.FormattingEnabled = true;
            this.cmbComType.Location = new System.Drawing.Point(130, 19);
            this.cmbComType.Name = "cmbComType";
            this.cmbComType.Size = new System.Drawing.Size(180, 21);
            this.cmbComType.TabIndex = 1;
            // 
            // lblMode
            // 
            this.lblMode.AutoSize = true;
            this.lblMode.Location = new System.Drawing.Point(10, 50);
            this.lblMode.Name = "lblMode";
            this.lblMode.Size = new System.Drawing.Size(24, 13);
            this.lblMode.Text = "Mode";
            // 
            // rbDirect
            // 
            this.rbDirect.AutoSize = true;
            this.rbDirect.Location = new System.Drawing.Point(130, 48);
            this.rbDirect.Name = "rbDirect";
            this.rbDirect.Size = new System.Drawing.Size(70, 17);
            this.rbDirect.TabIndex = 2;
            this.rbDirect.Text = "Direct";
            this.rbDirect.UseVisualStyleBackColor = true;
            // 
            // rbRadio
            // 
            this.rbRadio.AutoSize = true;
            this.rbRadio.Location = new System.Drawing.Point(210, 48);
            this.rbRadio.Name = "rbRadio";
            this.rbRadio.Size = new System.Drawing.Size(70, 17);
            this.rbRadio.TabIndex = 3;
            this.rbRadio.Text = "Radio";
            this.rbRadio.UseVisualStyleBackColor = true;
            this.rbRadio.CheckedChanged += new System.EventHandler(this.rbRadio_CheckedChanged);
            // 
            // lblBaudRate
            // 
            this.lblBaudRate.AutoSize = true;
            this.lblBaudRate.Location = new System.Drawing.Point(10, 77);
            this.lblBaudRate.Name = "lblBaudRate";
            this.lblBaudRate.Size = new System.Drawing.Size(54, 13);
            this.lblBaudRate.Text = "Baud Rate";
            // 
            // cmbBaudRate
            // 
            this.cmbBaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBaudRate.FormattingEnabled = true;
            this.cmbBaudRate.Location = new System.Drawing.Point(130, 74);
            this.cmbBaudRate.Name = "cmbBaudRate";
            this.cmbBaudRate.Size = new System.Drawing.Size(100, 21);
            this.cmbBaudRate.TabIndex = 4;
            // 
            // chkUseCOMNetworkCode
            // 
            this.chkUseCOMNetworkCode.AutoSize = true;
            this.chkUseCOMNetworkCode.Location = new System.Drawing.Point(10, 104);
            this.chkUseCOMNetworkCode.Name = "chkUseCOMNetworkCode";
            this.chkUseCOMNetworkCode.Size = new System.Drawing.Size(120, 17);
            this.chkUseCOMNetworkCode.TabIndex = 5;
            this.chkUseCOMNetworkCode.Text = "COM Network Code";
            this.chkUseCOMNetworkCode.UseVisualStyleBackColor = true;
            // 
            // txtCOMNetworkCode
            // 
            this.txtCOMNetworkCode.Location = new System.Drawing.Point(130, 102);
            this.txtCOMNetworkCode.Name = "txtCOMNetworkCode";
            this.txtCOMNetworkCode.Size = new System.Drawing.Size(100, 20);
            this.txtCOMNetworkCode.TabIndex = 6;
            // 
            // grpDownload
            // 
            this.grpDownload.Controls.Add(this.lblDownloadInterval);
            this.grpDownload.Controls.Add(this.cmbDownloadInterval);
            this.grpDownload.Controls.Add(this.lblDownloadIntervalMinutes);
            this.grpDownload.Controls.Add(this.nudDownloadIntervalMinutes);
            this.grpDownload.Controls.Add(this.lblFastDownloadInterval);
            this.grpDownload.Controls.Add(this.nudFastDownloadInterval);
            this.grpDownload.Controls.Add(this.chkWarningBox);
            this.grpDownload.Location = new System.Drawing.Point(12, 155);
            this.grpDownload.Name = "grpDownload";
            this.grpDownload.Size = new System.Drawing.Size(330, 135);
            this.grpDownload.TabIndex = 7;
            this.grpDownload.TabStop = false;
            this.grpDownload.Text = "Download";
            // 
            // lblDownloadInterval
            // 
            this.lblDownloadInterval.AutoSize = true;
            this.lblDownloadInterval.Location = new System.Drawing.Point(10, 22);
            this.lblDownloadInterval.Name = "lblDownloadInterval";
            this.lblDownloadInterval.Size = new System.Drawing.Size(150, 13);
            this.lblDownloadInterval.Text = "Download Interval (hours)";
            // 
            // cmbDownloadInterval
            // 
            this.cmbDownloadInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDownloadInterval.FormattingEnabled = true;
            this.cmbDownloadInterval.Location = new System.Drawing.Point(180, 19);
            this.cmbDownloadInterval.Name = "cmbDownloadInterval";
            this.cmbDownloadInterval.Size = new System.Drawing.Size(60, 21);
            this.cmbDownloadInterval.TabIndex = 8;
            // 
            // lblDownloadIntervalMinutes
            // 
            this.lblDownloadIntervalMinutes.AutoSize = true;
            this.lblDownloadIntervalMinutes.Location = new System.Drawing.Point(10, 50);
            this.lblDownloadIntervalMinutes.Name = "lblDownloadIntervalMinutes";
            this.lblDownloadIntervalMinutes.Size = new System.Drawing.Size(126, 13);
            this.lblDownloadIntervalMinutes.Text = "Minutes past the hour";
            // 
            // nudDownloadIntervalMinutes
            // 
            this.nudDownloadIntervalMinutes.Location = new System.Drawing.Point(180, 48);
            this.nudDownloadIntervalMinutes.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.nudDownloadIntervalMinutes.Name = "nudDownloadIntervalMinutes";
            this.nudDownloadIntervalMinutes.Size = new System.Drawing.Size(60, 20);
            this.nudDownloadIntervalMinutes.TabIndex = 9;
            // 
            // lblFastDownloadInterval
            // 
            this.lblFastDownloadInterval.AutoSize = true;
            this.lblFastDownloadInterval.Location = new System.Drawing.Point(10, 78);
            this.lblFastDownloadInterval.Name = "lblFastDownloadInterval";
            this.lblFastDownloadInterval.Size = new System.Drawing.Size(174, 13);
            this.lblFastDownloadInterval.Text = "Fast Download Interval (mins)";
            // 
            // nudFastDownloadInterval
            // 
            this.nudFastDownloadInterval.Location = new System.Drawing.Point(180, 76);
            this.nudFastDownloadInterval.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.nudFastDownloadInterval.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudFastDownloadInterval.Name = "nudFastDownloadInterval";
            this.nudFastDownloadInterval.Size = new System.Drawing.Size(60, 20);
            this.nudFastDownloadInterval.TabIndex = 10;
            // 
            // chkWarningBox
            // 
            this.chkWarningBox.AutoSize = true;
            this.chkWarningBox.Location = new System.Drawing.Point(10, 104);
            this.chkWarningBox.Name = "chkWarningBox";
            this.chkWarningBox.Size = new System.Drawing.Size(200, 17);
            this.chkWarningBox.TabIndex = 11;
            this.chkWarningBox.Text = "Show the Warning Box";
            this.chkWarningBox.UseVisualStyleBackColor = true;
            // 
            // grpFrost
            // 
            this.grpFrost.Controls.Add(this.lblLowerFrostThreshold);
            this.grpFrost.Controls.Add(this.txtLowerFrostThreshold);
            this.grpFrost.Controls.Add(this.lblUpperFrostThreshold);
            this.grpFrost.Controls.Add(this.txtUpperFrostThreshold);
            this.grpFrost.Controls.Add(this.lblFrostWarning);
            this.grpFrost.Controls.Add(this.txtFrostWarning);
            this.grpFrost.Controls.Add(this.lblFrostCritical);
            this.grpFrost.Controls.Add(this.txtFrostCritical);
            this.grpFrost.Controls.Add(this.lblFrostReArm);
            this.grpFrost.Controls.Add(this.txtFrostReArm);
            this.grpFrost.Controls.Add(this.lblFrostAlertNumber);
            this.grpFrost.Controls.Add(this.txtFrostAlertNumber);
            this.grpFrost.Location = new System.Drawing.Point(12, 298);
            this.grpFrost.Name = "grpFrost";
            this.grpFrost.Size = new System.Drawing.Size(330, 185);
            this.grpFrost.TabIndex = 12;
            this.grpFrost.TabStop = false;
            this.grpFrost.Text = "Frost Monitoring (degrees or Off)";
            // 
            // lblLowerFrostThreshold
            // 
            this.lblLowerFrostThreshold.AutoSize = true;
            this.lblLowerFrostThreshold.Location = new System.Drawing.Point(10, 25);
            this.lblLowerFrostThreshold.Name = "lblLowerFrostThreshold";
            this.lblLowerFrostThreshold.Size = new System.Drawing.Size(90, 13);
            this.lblLowerFrostThreshold.Text = "Lower Threshold";
            // 
            // txtLowerFrostThreshold
            // 
            this.txtLowerFrostThreshold.Location = new System.Drawing.Point(130, 22);
            this.txtLowerFrostThreshold.Name = "txtLowerFrostThreshold";
            this.txtLowerFrostThreshold.Size = new System.Drawing.Size(190, 20);
            this.txtLowerFrostThreshold.TabIndex = 13;
            // 
            // lblUpperFrostThreshold
            // 
            this.lblUpperFrostThreshold.AutoSize = true;
            this.lblUpperFrostThreshold.Location = new System.Drawing.Point(10, 51);
            this.lblUpperFrostThreshold.Name = "lblUpperFrostThreshold";
            this.lblUpperFrostThreshold.Size = new System.Drawing.Size(90, 13);
            this.lblUpperFrostThreshold.Text = "Upper Threshold";
            // 
            // txtUpperFrostThreshold
            // 
            this.txtUpperFrostThreshold.Location = new System.Drawing.Point(130, 48);
            this.txtUpperFrostThreshold.Name = "txtUpperFrostThreshold";
            this.txtUpperFrostThreshold.Size = new System.Drawing.Size(190, 20);
            this.txtUpperFrostThreshold.TabIndex = 14;
            // 
            // lblFrostWarning
            // 
            this.lblFrostWarning.AutoSize = true;
            this.lblFrostWarning.Location = new System.Drawing.Point(10, 77);
            this.lblFrostWarning.Name = "lblFrostWarning";
            this.lblFrostWarning.Size = new System.Drawing.Size(102, 13);
            this.lblFrostWarning.Text = "Warning Threshold";
            // 
            // txtFrostWarning
            // 
            this.txtFrostWarning.Location = new System.Drawing.Point(130, 74);
            this.txtFrostWarning.Name = "txtFrostWarning";
            this.txtFrostWarning.Size = new System.Drawing.Size(190, 20);
            this.txtFrostWarning.TabIndex = 15;
            // 
            // lblFrostCritical
            // 
            this.lblFrostCritical.AutoSize = true;
            this.lblFrostCritical.Location = new System.Drawing.Point(10, 103);
            this.lblFrostCritical.Name = "lblFrostCritical";
            this.lblFrostCritical.Size = new System.Drawing.Size(108, 13);
            this.lblFrostCritical.Text = "Critical Threshold";
            // 
            // txtFrostCritical
            // 
            this.txtFrostCritical.Location = new System.Drawing.Point(130, 100);
            this.txtFrostCritical.Name = "txtFrostCritical";
            this.txtFrostCritical.Size = new System.Drawing.Size(190, 20);
            this.txtFrostCritical.TabIndex = 16;
            // 
            // lblFrostReArm
            // 
            this.lblFrostReArm.AutoSize = true;
            this.lblFrostReArm.Location = new System.Drawing.Point(10, 129);
            this.lblFrostReArm.Name = "lblFrostReArm";
            this.lblFrostReArm.Size = new System.Drawing.Size(96, 13);
            this.lblFrostReArm.Text = "Re-Arm Threshold";
            // 
            // txtFrostReArm
            // 
            this.txtFrostReArm.Location = new System.Drawing.Point(130, 126);
            this.txtFrostReArm.Name = "txtFrostReArm";
            this.txtFrostReArm.Size = new System.Drawing.Size(190, 20);
            this.txtFrostReArm.TabIndex = 17;
            // 
            // lblFrostAlertNumber
            // 
            this.lblFrostAlertNumber.AutoSize = true;
            this.lblFrostAlertNumber.Location = new System.Drawing.Point(10, 155);
            this.lblFrostAlertNumber.Name = "lblFrostAlertNumber";
            this.lblFrostAlertNumber.Size = new System.Drawing.Size(108, 13);
            this.lblFrostAlertNumber.Text = "Frost Alert Number";
            // 
            // txtFrostAlertNumber
            // 
            this.txtFrostAlertNumber.Location = new System.Drawing.Point(130, 152);
            this.txtFrostAlertNumber.Name = "txtFrostAlertNumber";
            this.txtFrostAlertNumber.Size = new System.Drawing.Size(190, 20);
            this.txtFrostAlertNumber.TabIndex = 18;
            // 
            // grpEmail
            // 
            this.grpEmail.Controls.Add(this.chkAllowEmail);
            this.grpEmail.Controls.Add(this.lblClientsEmailAddress);
            this.grpEmail.Controls.Add(this.txtClientsEmailAddress);
            this.grpEmail.Controls.Add(this.lblNameInEmailSubject);
            this.grpEmail.Controls.Add(this.txtNameInEmailSubject);
            this.grpEmail.Controls.Add(this.lblSMTPHost);
            this.grpEmail.Controls.Add(this.txtSMTPHost);
            this.grpEmail.Controls.Add(this.lblSMTPPort);
            this.grpEmail.Controls.Add(this.txtSMTPPort);
            this.grpEmail.Controls.Add(this.lblSMTPUser);
            this.grpEmail.Controls.Add(this.txtSMTPUser);
            this.grpEmail.Controls.Add(this.lblSMTPPassword);
            this.grpEmail.Controls.Add(this.txtSMTPPassword);
            this.grpEmail.Controls.Add(this.lblSMTPFromAddress);
            this.grpEmail.Controls.Add(this.txtSMTPFromAddress);
            this.grpEmail.Location = new System.Drawing.Point(354, 12);
            this.grpEmail.Name = "grpEmail";
            this.grpEmail.Size = new System.Drawing.Size(330, 220);
            this.grpEmail.TabIndex = 19;
            this.grpEmail.TabStop = false;
            this.grpEmail.Text = "Email";
            // 
            // chkAllowEmail
            // 
            this.chkAllowEmail.AutoSize = true;
            this.chkAllowEmail.Location = new System.Drawing.Point(10, 20);
            this.chkAllowEmail.Name = "chkAllowEmail";
            this.chkAllowEmail.Size = new System.Drawing.Size(200, 17);
            this.chkAllowEmail.TabIndex = 20;
            this.chkAllowEmail.Text = "Send emails";
            this.chkAllowEmail.UseVisualStyleBackColor = true;
            // 
            // lblClientsEmailAddress
            // 
            this.lblClientsEmailAddress.AutoSize = true;
            this.lblClientsEmailAddress.Location = new System.Drawing.Point(10, 47);
            this.lblClientsEmailAddress.Name = "lblClientsEmailAddress";
            this.lblClientsEmailAddress.Size = new System.Drawing.Size(78, 13);
            this.lblClientsEmailAddress.Text = "Email Address";
            // 
            // txtClientsEmailAddress
            // 
            this.txtClientsEmailAddress.Location = new System.Drawing.Point(130, 44);
            this.txtClientsEmailAddress.Name = "txtClientsEmailAddress";
            this.txtClientsEmailAddress.Size = new System.Drawing.Size(190, 20);
            this.txtClientsEmailAddress.TabIndex = 21;
            // 
            // lblNameInEmailSubject
            // 
            this.lblNameInEmailSubject.AutoSize = true;
            this.lblNameInEmailSubject.Location = new System.Drawing.Point(10, 71);
            this.lblNameInEmailSubject.Name = "lblNameInEmailSubject";
            this.lblNameInEmailSubject.Size = new System.Drawing.Size(90, 13);
            this.lblNameInEmailSubject.Text = "Name in Subject";
            // 
            // txtNameInEmailSubject
            // 
            this.txtNameInEmailSubject.Location = new System.Drawing.Point(130, 68);
            this.txtNameInEmailSubject.Name = "txtNameInEmailSubject";
            this.txtNameInEmailSubject.Size = new System.Drawing.Size(190, 20);
            this.txtNameInEmailSubject.TabIndex = 22;
            // 
            // lblSMTPHost
            // 
            this.lblSMTPHost.AutoSize = true;
            this.lblSMTPHost.Location = new System.Drawing.Point(10, 95);
            this.lblSMTPHost.Name = "lblSMTPHost";
            this.lblSMTPHost.Size = new System.Drawing.Size(54, 13);
            this.lblSMTPHost.Text = "SMTP Host";
            // 
            // txtSMTPHost
            // 
            this.txtSMTPHost.Location = new System.Drawing.Point(130, 92);
            this.txtSMTPHost.Name = "txtSMTPHost";
            this.txtSMTPHost.Size = new System.Drawing.Size(190, 20);
            this.txtSMTPHost.TabIndex = 23;
            // 
            // lblSMTPPort
            // 
            this.lblSMTPPort.AutoSize = true;
            this.lblSMTPPort.Location = new System.Drawing.Point(10, 119);
            this.lblSMTPPort.Name = "lblSMTPPort";
            this.lblSMTPPort.Size = new System.Drawing.Size(54, 13);
            this.lblSMTPPort.Text = "SMTP Port";
            // 
            // txtSMTPPort
            // 
            this.txtSMTPPort.Location = new System.Drawing.Point(130, 116);
            this.txtSMTPPort.Name = "txtSMTPPort";
            this.txtSMTPPort.Size = new System.Drawing.Size(190, 20);
            this.txtSMTPPort.TabIndex = 24;
            // 
            // lblSMTPUser
            // 
            this.lblSMTPUser.AutoSize = true;
            this.lblSMTPUser.Location = new System.Drawing.Point(10, 143);
            this.lblSMTPUser.Name = "lblSMTPUser";
            this.lblSMTPUser.Size = new System.Drawing.Size(54, 13);
            this.lblSMTPUser.Text = "SMTP User";
            // 
            // txtSMTPUser
            // 
            this.txtSMTPUser.Location = new System.Drawing.Point(130, 140);
            this.txtSMTPUser.Name = "txtSMTPUser";
            this.txtSMTPUser.Size = new System.Drawing.Size(190, 20);
            this.txtSMTPUser.TabIndex = 25;
            // 
            // lblSMTPPassword
            // 
            this.lblSMTPPassword.AutoSize = true;
            this.lblSMTPPassword.Location = new System.Drawing.Point(10, 167);
            this.lblSMTPPassword.Name = "lblSMTPPassword";
            this.lblSMTPPassword.Size = new System.Drawing.Size(78, 13);
            this.lblSMTPPassword.Text = "SMTP Password";
            // 
            // txtSMTPPassword
            // 
            this.txtSMTPPassword.Location = new System.Drawing.Point(130, 164);
            this.txtSMTPPassword.Name = "txtSMTPPassword";
            this.txtSMTPPassword.PasswordChar = '*';
            this.txtSMTPPassword.Size = new System.Drawing.Size(190, 20);
            this.txtSMTPPassword.TabIndex = 26;
            // 
            // lblSMTPFromAddress
            // 
            this.lblSMTPFromAddress.AutoSize = true;
            this.lblSMTPFromAddress.Location = new System.Drawing.Point(10, 191);
            this.lblSMTPFromAddress.Name = "lblSMTPFromAddress";
            this.lblSMTPFromAddress.Size = new System.Drawing.Size(72, 13);
            this.lblSMTPFromAddress.Text = "From Address";
            // 
            // txtSMTPFromAddress
            // 
            this.txtSMTPFromAddress.Location = new System.Drawing.Point(130, 188);
            this.txtSMTPFromAddress.Name = "txtSMTPFromAddress";
            this.txtSMTPFromAddress.Size = new System.Drawing.Size(190, 20);
            this.txtSMTPFromAddress.TabIndex = 27;
            // 
            // grpAquaflex
            // 
            this.grpAquaflex.Controls.Add(this.rbAquaflexDefault);
            this.grpAquaflex.Controls.Add(this.lblAquaflexDefaultValue);
            this.grpAquaflex.Controls.Add(this.rbAquaflexUser);
            this.grpAquaflex.Controls.Add(this.txtAquaflexDatabase);
            this.grpAquaflex.Controls.Add(this.btnBrowseAquaflex);
            this.grpAquaflex.Location = new System.Drawing.Point(354, 240);
            this.grpAquaflex.Name = "grpAquaflex";
            this.grpAquaflex.Size = new System.Drawing.Size(330, 92);
            this.grpAquaflex.TabIndex = 28;
            this.grpAquaflex.TabStop = false;
            this.grpAquaflex.Text = "Aquaflex Database";
            // 
            // rbAquaflexDefault
            // 
            this.rbAquaflexDefault.AutoSize = true;
            this.rbAquaflexDefault.Location = new System.Drawing.Point(10, 19);
            this.rbAquaflexDefault.Name = "rbAquaflexDefault";
            this.rbAquaflexDefault.Size = new System.Drawing.Size(300, 17);
            this.rbAquaflexDefault.TabIndex = 29;
            this.rbAquaflexDefault.Text = "Aquaflex Data Manager's database";
            this.rbAquaflexDefault.UseVisualStyleBackColor = true;
            // 
            // lblAquaflexDefaultValue
            // 
            this.lblAquaflexDefaultValue.Location = new System.Drawing.Point(28, 39);
            this.lblAquaflexDefaultValue.Name = "lblAquaflexDefaultValue";
            this.lblAquaflexDefaultValue.Size = new System.Drawing.Size(292, 13);
            this.lblAquaflexDefaultValue.Text = "";
            // 
            // rbAquaflexUser
            // 
            this.rbAquaflexUser.AutoSize = true;
            this.rbAquaflexUser.Location = new System.Drawing.Point(10, 62);
            this.rbAquaflexUser.Name = "rbAquaflexUser";
            this.rbAquaflexUser.Size = new System.Drawing.Size(60, 17);
            this.rbAquaflexUser.TabIndex = 30;
            this.rbAquaflexUser.Text = "Other";
            this.rbAquaflexUser.UseVisualStyleBackColor = true;
            // 
            // txtAquaflexDatabase
            // 
            this.txtAquaflexDatabase.Location = new System.Drawing.Point(72, 60);
            this.txtAquaflexDatabase.Name = "txtAquaflexDatabase";
            this.txtAquaflexDatabase.ReadOnly = true;
            this.txtAquaflexDatabase.Size = new System.Drawing.Size(208, 20);
            this.txtAquaflexDatabase.TabIndex = 31;
            // 
            // btnBrowseAquaflex
            // 
            this.btnBrowseAquaflex.Location = new System.Drawing.Point(286, 58);
            this.btnBrowseAquaflex.Name = "btnBrowseAquaflex";
            this.btnBrowseAquaflex.Size = new System.Drawing.Size(34, 23);
            this.btnBrowseAquaflex.TabIndex = 32;
            this.btnBrowseAquaflex.Text = "...";
            this.btnBrowseAquaflex.UseVisualStyleBackColor = true;
            this.btnBrowseAquaflex.Click += new System.EventHandler(this.btnBrowseAquaflex_Click);
            // 
            // grpIPEndPoint
            // 
            this.grpIPEndPoint.Controls.Add(this.lblNetwork);
            this.grpIPEndPoint.Controls.Add(this.cmbNetwork);
            this.grpIPEndPoint.Controls.Add(this.lblNetworkName);
            this.grpIPEndPoint.Controls.Add(this.txtNetworkName);
            this.grpIPEndPoint.Controls.Add(this.lblNetworkCode);
            this.grpIPEndPoint.Controls.Add(this.txtNetworkCode);
            this.grpIPEndPoint.Controls.Add(this.lblIPNumber);
            this.grpIPEndPoint.Controls.Add(this.txtIPNumber);
            this.grpIPEndPoint.Controls.Add(this.lblPort);
            this.grpIPEndPoint.Controls.Add(this.txtPort);
            this.grpIPEndPoint.Controls.Add(this.btnAddIPEndPoint);
            this.grpIPEndPoint.Location = new System.Drawing.Point(354, 338);
            this.grpIPEndPoint.Name = "grpIPEndPoint";
            this.grpIPEndPoint.Size = new System.Drawing.Size(330, 155);
            this.grpIPEndPoint.TabIndex = 33;
            this.grpIPEndPoint.TabStop = false;
            this.grpIPEndPoint.Text = "IP End Point (TCP/IP)";
            // 
            // lblNetwork
            // 
            this.lblNetwork.AutoSize = true;
            this.lblNetwork.Location = new System.Drawing.Point(10, 22);
            this.lblNetwork.Name = "lblNetwork";
            this.lblNetwork.Size = new System.Drawing.Size(90, 13);
            this.lblNetwork.Text = "Current Network";
            // 
            // cmbNetwork
            // 
            this.cmbNetwork.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbNetwork.FormattingEnabled = true;
            this.cmbNetwork.Location = new System.Drawing.Point(130, 19);
            this.cmbNetwork.Name = "cmbNetwork";
            this.cmbNetwork.Size = new System.Drawing.Size(190, 21);
            this.cmbNetwork.TabIndex = 34;
            // 
            // lblNetworkName
            // 
            this.lblNetworkName.AutoSize = true;
            this.lblNetworkName.Location = new System.Drawing.Point(10, 50);
            this.lblNetworkName.Name = "lblNetworkName";
            this.lblNetworkName.Size = new System.Drawing.Size(72, 13);
            this.lblNetworkName.Text = "Network Name";
            // 
            // txtNetworkName
            // 
            this.txtNetworkName.Location = new System.Drawing.Point(130, 47);
            this.txtNetworkName.Name = "txtNetworkName";
            this.txtNetworkName.Size = new System.Drawing.Size(190, 20);
            this.txtNetworkName.TabIndex = 35;
            // 
            // lblNetworkCode
            // 
            this.lblNetworkCode.AutoSize = true;
            this.lblNetworkCode.Location = new System.Drawing.Point(10, 76);
            this.lblNetworkCode.Name = "lblNetworkCode";
            this.lblNetworkCode.Size = new System.Drawing.Size(72, 13);
            this.lblNetworkCode.Text = "Network Code";
            // 
            // txtNetworkCode
            // 
            this.txtNetworkCode.Location = new System.Drawing.Point(130, 73);
            this.txtNetworkCode.Name = "txtNetworkCode";
            this.txtNetworkCode.Size = new System.Drawing.Size(60, 20);
            this.txtNetworkCode.TabIndex = 36;
            // 
            // lblIPNumber
            // 
            this.lblIPNumber.AutoSize = true;
            this.lblIPNumber.Location = new System.Drawing.Point(10, 102);
            this.lblIPNumber.Name = "lblIPNumber";
            this.lblIPNumber.Size = new System.Drawing.Size(54, 13);
            this.lblIPNumber.Text = "IP Number";
            // 
            // txtIPNumber
            // 
            this.txtIPNumber.Location = new System.Drawing.Point(130, 99);
            this.txtIPNumber.Name = "txtIPNumber";
            this.txtIPNumber.Size = new System.Drawing.Size(110, 20);
            this.txtIPNumber.TabIndex = 37;
            // 
            // lblPort
            // 
            this.lblPort.AutoSize = true;
            this.lblPort.Location = new System.Drawing.Point(246, 102);
            this.lblPort.Name = "lblPort";
            this.lblPort.Size = new System.Drawing.Size(24, 13);
            this.lblPort.Text = "Port";
            // 
            // txtPort
            // 
            this.txtPort.Location = new System.Drawing.Point(276, 99);
            this.txtPort.Name = "txtPort";
            this.txtPort.Size = new System.Drawing.Size(44, 20);
            this.txtPort.TabIndex = 38;
            // 
            // btnAddIPEndPoint
            // 
            this.btnAddIPEndPoint.Location = new System.Drawing.Point(130, 123);
            this.btnAddIPEndPoint.Name = "btnAddIPEndPoint";
            this.btnAddIPEndPoint.Size = new System.Drawing.Size(120, 25);
            this.btnAddIPEndPoint.TabIndex = 39;
            this.btnAddIPEndPoint.Text = "Add IP End Point";
            this.btnAddIPEndPoint.UseVisualStyleBackColor = true;
            this.btnAddIPEndPoint.Click += new System.EventHandler(this.btnAddIPEndPoint_Click);
            // 
            // grpSetup
            // 
            this.grpSetup.Controls.Add(this.btnFieldStationSetup);
            this.grpSetup.Controls.Add(this.btnBaseStationSetup);
            this.grpSetup.Controls.Add(this.btnNetworkDatabase);
            this.grpSetup.Location = new System.Drawing.Point(12, 500);
            this.grpSetup.Name = "grpSetup";
            this.grpSetup.Size = new System.Drawing.Size(490, 55);
            this.grpSetup.TabIndex = 40;
            this.grpSetup.TabStop = false;
            this.grpSetup.Text = "Setup";
            // 
            // btnFieldStationSetup
            // 
            this.btnFieldStationSetup.Location = new System.Drawing.Point(10, 19);
            this.btnFieldStationSetup.Name = "btnFieldStationSetup";
            this.btnFieldStationSetup.Size = new System.Drawing.Size(140, 28);
            this.btnFieldStationSetup.TabIndex = 41;
            this.btnFieldStationSetup.Text = "Field Station Setup";
            this.btnFieldStationSetup.UseVisualStyleBackColor = true;
            this.btnFieldStationSetup.Click += new System.EventHandler(this.btnFieldStationSetup_Click);
            // 
            // btnBaseStationSetup
            // 
            this.btnBaseStationSetup.Location = new System.Drawing.Point(160, 19);
            this.btnBaseStationSetup.Name = "btnBaseStationSetup";
            this.btnBaseStationSetup.Size = new System.Drawing.Size(140, 28);
            this.btnBaseStationSetup.TabIndex = 42;
            this.btnBaseStationSetup.Text = "Base Station Setup";
            this.btnBaseStationSetup.UseVisualStyleBackColor = true;
            this.btnBaseStationSetup.Click += new System.EventHandler(this.btnBaseStationSetup_Click);
            // 
            // btnNetworkDatabase
            // 
            this.btnNetworkDatabase.Location = new System.Drawing.Point(310, 19);
            this.btnNetworkDatabase.Name = "btnNetworkDatabase";
            this.btnNetworkDatabase.Size = new System.Drawing.Size(140, 28);
            this.btnNetworkDatabase.TabIndex = 43;
            this.btnNetworkDatabase.Text = "Network Database";
            this.btnNetworkDatabase.UseVisualStyleBackColor = true;
            this.btnNetworkDatabase.Click += new System.EventHandler(this.btnNetworkDatabase_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(528, 519);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 28);
            this.btnSave.TabIndex = 44;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(609, 519);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 28);
            this.btnCancel.TabIndex = 45;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = "Aquaflex Database | *.AQD";
            this.openFileDialog.Title = "Aquaflex Database Location";
            // 
            // frmConfigure
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(696, 562);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.grpSetup);
            this.Controls.Add(this.grpIPEndPoint);
            this.Controls.Add(this.grpAquaflex);
            this.Controls.Add(this.grpEmail);
            this.Controls.Add(this.grpFrost);
            this.Controls.Add(this.grpDownload);
            this.Controls.Add(this.grpComs);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmConfigure";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Configure";
            ((System.ComponentModel.ISupportInitialize)(this.nudDownloadIntervalMinutes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFastDownloadInterval)).EndInit();
            this.grpComs.ResumeLayout(false);
            this.grpComs.PerformLayout();
            this.grpDownload.ResumeLayout(false);
            this.grpDownload.PerformLayout();
            this.grpFrost.ResumeLayout(false);
            this.grpFrost.PerformLayout();
            this.grpEmail.ResumeLayout(false);
            this.grpEmail.PerformLayout();
            this.grpAquaflex.ResumeLayout(false);
            this.grpAquaflex.PerformLayout();
            this.grpIPEndPoint.ResumeLayout(false);
            this.grpIPEndPoint.PerformLayout();
            this.grpSetup.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox grpComs;
        private System.Windows.Forms.Label lblComType;
        private System.Windows.Forms.ComboBox cmbComType;
        private System.Windows.Forms.Label lblMode;
        private System.Windows.Forms.RadioButton rbDirect;
        private System.Windows.Forms.RadioButton rbRadio;
        private System.Windows.Forms.Label lblBaudRate;
        private System.Windows.Forms.ComboBox cmbBaudRate;
        private System.Windows.Forms.CheckBox chkUseCOMNetworkCode;
        private System.Windows.Forms.TextBox txtCOMNetworkCode;
        private System.Windows.Forms.GroupBox grpDownload;
        private System.Windows.Forms.Label lblDownloadInterval;
        private System.Windows.Forms.ComboBox cmbDownloadInterval;
        private System.Windows.Forms.Label lblDownloadIntervalMinutes;
        private System.Windows.Forms.NumericUpDown nudDownloadIntervalMinutes;
        private System.Windows.Forms.Label lblFastDownloadInterval;
        private System.Windows.Forms.NumericUpDown nudFastDownloadInterval;
        private System.Windows.Forms.CheckBox chkWarningBox;
        private System.Windows.Forms.GroupBox grpFrost;
        private System.Windows.Forms.Label lblLowerFrostThreshold;
        private System.Windows.Forms.TextBox txtLowerFrostThreshold;
        private System.Windows.Forms.Label lblUpperFrostThreshold;
        private System.Windows.Forms.TextBox txtUpperFrostThreshold;
        private System.Windows.Forms.Label lblFrostWarning;
        private System.Windows.Forms.TextBox txtFrostWarning;
        private System.Windows.Forms.Label lblFrostCritical;
        private System.Windows.Forms.TextBox txtFrostCritical;
        private System.Windows.Forms.Label lblFrostReArm;
        private System.Windows.Forms.TextBox txtFrostReArm;
        private System.Windows.Forms.Label lblFrostAlertNumber;
        private System.Windows.Forms.TextBox txtFrostAlertNumber;
        private System.Windows.Forms.GroupBox grpEmail;
        private System.Windows.Forms.CheckBox chkAllowEmail;
        private System.Windows.Forms.Label lblClientsEmailAddress;
        private System.Windows.Forms.TextBox txtClientsEmailAddress;
        private System.Windows.Forms.Label lblNameInEmailSubject;
        private System.Windows.Forms.TextBox txtNameInEmailSubject;
        private System.Windows.Forms.Label lblSMTPHost;
        private System.Windows.Forms.TextBox txtSMTPHost;
        private System.Windows.Forms.Label lblSMTPPort;
        private System.Windows.Forms.TextBox txtSMTPPort;
        private System.Windows.Forms.Label lblSMTPUser;
        private System.Windows.Forms.TextBox txtSMTPUser;
        private System.Windows.Forms.Label lblSMTPPassword;
        private System.Windows.Forms.TextBox txtSMTPPassword;
        private System.Windows.Forms.Label lblSMTPFromAddress;
        private System.Windows.Forms.TextBox txtSMTPFromAddress;
        private System.Windows.Forms.GroupBox grpAquaflex;
        private System.Windows.Forms.RadioButton rbAquaflexDefault;
        private System.Windows.Forms.Label lblAquaflexDefaultValue;
        private System.Windows.Forms.RadioButton rbAquaflexUser;
        private System.Windows.Forms.TextBox txtAquaflexDatabase;
        private System.Windows.Forms.Button btnBrowseAquaflex;
        private System.Windows.Forms.GroupBox grpIPEndPoint;
        private System.Windows.Forms.Label lblNetwork;
        private System.Windows.Forms.ComboBox cmbNetwork;
        private System.Windows.Forms.Label lblNetworkName;
        private System.Windows.Forms.TextBox txtNetworkName;
        private System.Windows.Forms.Label lblNetworkCode;
        private System.Windows.Forms.TextBox txtNetworkCode;
        private System.Windows.Forms.Label lblIPNumber;
        private System.Windows.Forms.TextBox txtIPNumber;
        private System.Windows.Forms.Label lblPort;
        private System.Windows.Forms.TextBox txtPort;
        private System.Windows.Forms.Button btnAddIPEndPoint;
        private System.Windows.Forms.GroupBox grpSetup;
        private System.Windows.Forms.Button btnFieldStationSetup;
        private System.Windows.Forms.Button btnBaseStationSetup;
        private System.Windows.Forms.Button btnNetworkDatabase;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
    }
}
