namespace CyveVo.FieldStation
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    
 
	public partial class StationDetails : Form
    {
        private IContainer components;
        private Button btn_Write;
        private GroupBox groupBox2;
        private GroupBox groupBox3;
        private Label label2;
        private Label label4;
        private Label label3;
        private Label lblBatteryVoltage1;
        private Label lblStation;
        private Label lblTimeDate;
        private ComboBox cmbStation;
        private Label label7;
        private ComboBox cmbNetworkID;
        private Label label6;
        private ComboBox cmbLoggingInterval;
        private Label label9;
        private Label label8;
        private ComboBox cmbPulseInput2Type;
        private ComboBox cmbPulseInput1Type;
        private GroupBox grpChannels;
        private CheckBox checkBox1;
        private CheckBox checkBox11;
        private CheckBox checkBox10;
        private CheckBox checkBox9;
        private CheckBox checkBox8;
        private CheckBox checkBox7;
        private CheckBox checkBox4;
        private Label lblBatteryVoltageValue;
        private Label lblDateTimeValue;
        private GroupBox grpStationInfo;
        private Label lblStationName;
        private ComboBox cmbStationNumber;
        private TextBox txtStationName;
        private Label lblLogging;
        private Label lblRadioID;
        private Label lblLoggingValue;
        private Label lblAquaflexSerial2Value;
        private Label lblAquaflexSerial2;
        private Label lblAquaflexSerial1Value;
        private Label lblAquaflexSerial1;
        private Label lblRadioIDValue;
        private Button btn_ClearForm;
        private ProgressBar progressBar;
        private Label lblVersion;
        private Label lblVersionValue;
        private CheckBox checkBox2;
        private TextBox txtAnalogZero;
        private TextBox txtAnalogMax;
        private Label label1;
        private Label label5;
        private ErrorProvider errorProvider;
        private TextBox txtInput1Vol;
        private TextBox txtInput2Vol;
        private ComboBox cmbNetworkID2;
        private CheckBox checkBox3;
        private CheckBox checkBox5;
        private Label label10;
        private TextBox txtWellSensorDepth;
        private Label lblRadioFirmwareVersion;
        private Label lblRadioFirmwareVersionValue;
        private Button btn_Read;
        private Label label14;
        private ComboBox cmbInput4Sensor;
        private Label label13;
        private ComboBox cmbInput3Sensor;
        private Label label12;
        private ComboBox cmbInput2Sensor;
        private Label label11;
        private ComboBox cmbInput1Sensor;
        private CheckBox checkBox6;
        private CheckBox checkBox12;
        private CheckBox checkBox13;
        private CheckBox checkBox14;
        private CheckBox checkBox16;
        private CheckBox checkBox15;
        private CheckBox cbSecondaryroute;
     
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);

            if (_stationManager != null)
            {
                this._stationManager.Dispose();
            }
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StationDetails));
            this.btn_Write = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cbSecondaryroute = new System.Windows.Forms.CheckBox();
            this.btn_Read = new System.Windows.Forms.Button();
            this.lblStation = new System.Windows.Forms.Label();
            this.cmbStation = new System.Windows.Forms.ComboBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.cmbNetworkID = new System.Windows.Forms.ComboBox();
            this.txtStationName = new System.Windows.Forms.TextBox();
            this.lblStationName = new System.Windows.Forms.Label();
            this.cmbLoggingInterval = new System.Windows.Forms.ComboBox();
            this.cmbStationNumber = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbNetworkID2 = new System.Windows.Forms.ComboBox();
            this.lblDateTimeValue = new System.Windows.Forms.Label();
            this.lblBatteryVoltageValue = new System.Windows.Forms.Label();
            this.lblBatteryVoltage1 = new System.Windows.Forms.Label();
            this.lblTimeDate = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.cmbPulseInput2Type = new System.Windows.Forms.ComboBox();
            this.cmbPulseInput1Type = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.grpChannels = new System.Windows.Forms.GroupBox();
            this.checkBox16 = new System.Windows.Forms.CheckBox();
            this.checkBox15 = new System.Windows.Forms.CheckBox();
            this.checkBox6 = new System.Windows.Forms.CheckBox();
            this.label14 = new System.Windows.Forms.Label();
            this.checkBox12 = new System.Windows.Forms.CheckBox();
            this.cmbInput4Sensor = new System.Windows.Forms.ComboBox();
            this.checkBox13 = new System.Windows.Forms.CheckBox();
            this.checkBox5 = new System.Windows.Forms.CheckBox();
            this.checkBox14 = new System.Windows.Forms.CheckBox();
            this.label13 = new System.Windows.Forms.Label();
            this.cmbInput3Sensor = new System.Windows.Forms.ComboBox();
            this.checkBox3 = new System.Windows.Forms.CheckBox();
            this.label12 = new System.Windows.Forms.Label();
            this.cmbInput2Sensor = new System.Windows.Forms.ComboBox();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.label11 = new System.Windows.Forms.Label();
            this.checkBox10 = new System.Windows.Forms.CheckBox();
            this.cmbInput1Sensor = new System.Windows.Forms.ComboBox();
            this.checkBox9 = new System.Windows.Forms.CheckBox();
            this.checkBox8 = new System.Windows.Forms.CheckBox();
            this.label10 = new System.Windows.Forms.Label();
            this.checkBox11 = new System.Windows.Forms.CheckBox();
            this.checkBox7 = new System.Windows.Forms.CheckBox();
            this.checkBox4 = new System.Windows.Forms.CheckBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.txtWellSensorDepth = new System.Windows.Forms.TextBox();
            this.txtInput2Vol = new System.Windows.Forms.TextBox();
            this.txtInput1Vol = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtAnalogMax = new System.Windows.Forms.TextBox();
            this.txtAnalogZero = new System.Windows.Forms.TextBox();
            this.grpStationInfo = new System.Windows.Forms.GroupBox();
            this.lblRadioFirmwareVersionValue = new System.Windows.Forms.Label();
            this.lblRadioFirmwareVersion = new System.Windows.Forms.Label();
            this.lblVersionValue = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.lblAquaflexSerial2Value = new System.Windows.Forms.Label();
            this.lblAquaflexSerial2 = new System.Windows.Forms.Label();
            this.lblAquaflexSerial1Value = new System.Windows.Forms.Label();
            this.lblAquaflexSerial1 = new System.Windows.Forms.Label();
            this.lblRadioIDValue = new System.Windows.Forms.Label();
            this.lblRadioID = new System.Windows.Forms.Label();
            this.lblLoggingValue = new System.Windows.Forms.Label();
            this.lblLogging = new System.Windows.Forms.Label();
            this.btn_ClearForm = new System.Windows.Forms.Button();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.grpChannels.SuspendLayout();
            this.grpStationInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // btn_Write
            // 
            this.btn_Write.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_Write.Location = new System.Drawing.Point(369, 45);
            this.btn_Write.Name = "btn_Write";
            this.btn_Write.Size = new System.Drawing.Size(115, 37);
            this.btn_Write.TabIndex = 17;
            this.btn_Write.Text = write_btn_WRITE;
            this.btn_Write.UseVisualStyleBackColor = true;
            this.btn_Write.Click += new System.EventHandler(this.btn_Write_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cbSecondaryroute);
            this.groupBox2.Controls.Add(this.btn_Read);
            this.groupBox2.Controls.Add(this.btn_Write);
            this.groupBox2.Controls.Add(this.lblStation);
            this.groupBox2.Controls.Add(this.cmbStation);
            this.groupBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox2.Location = new System.Drawing.Point(15, 432);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(490, 85);
            this.groupBox2.TabIndex = 23;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Station Comms";
            // 
            // cbSecondaryroute
            // 
            this.cbSecondaryroute.AutoSize = true;
            this.cbSecondaryroute.Location = new System.Drawing.Point(52, 56);
            this.cbSecondaryroute.Name = "cbSecondaryroute";
            this.cbSecondaryroute.Size = new System.Drawing.Size(131, 17);
            this.cbSecondaryroute.TabIndex = 18;
            this.cbSecondaryroute.Text = "Use Secondary Route";
            this.cbSecondaryroute.UseVisualStyleBackColor = true;
            // 
            // btn_Read
            // 
            this.btn_Read.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_Read.Location = new System.Drawing.Point(251, 45);
            this.btn_Read.Name = "btn_Read";
            this.btn_Read.Size = new System.Drawing.Size(112, 37);
            this.btn_Read.TabIndex = 16;
            this.btn_Read.Text = read_btn_READ;
            this.btn_Read.UseVisualStyleBackColor = true;
            this.btn_Read.Click += new System.EventHandler(this.btn_Read_Click);
            // 
            // lblStation
            // 
            this.lblStation.AutoSize = true;
            this.lblStation.Location = new System.Drawing.Point(6, 21);
            this.lblStation.Name = "lblStation";
            this.lblStation.Size = new System.Drawing.Size(40, 13);
            this.lblStation.TabIndex = 3;
            this.lblStation.Text = "Station";
            // 
            // cmbStation
            // 
            this.cmbStation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbStation.FormattingEnabled = true;
            this.cmbStation.Location = new System.Drawing.Point(52, 18);
            this.cmbStation.Name = "cmbStation";
            this.cmbStation.Size = new System.Drawing.Size(432, 21);
            this.cmbStation.TabIndex = 1;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.cmbNetworkID);
            this.groupBox3.Controls.Add(this.txtStationName);
            this.groupBox3.Controls.Add(this.lblStationName);
            this.groupBox3.Controls.Add(this.cmbLoggingInterval);
            this.groupBox3.Controls.Add(this.cmbStationNumber);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.cmbNetworkID2);
            this.groupBox3.Location = new System.Drawing.Point(15, 12);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(490, 70);
            this.groupBox3.TabIndex = 1;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "General";
            // 
            // cmbNetworkID
            // 
            this.cmbNetworkID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbNetworkID.FormattingEnabled = true;
            this.cmbNetworkID.Location = new System.Drawing.Point(243, 42);
            this.cmbNetworkID.Name = "cmbNetworkID";
            this.cmbNetworkID.Size = new System.Drawing.Size(76, 21);
            this.cmbNetworkID.TabIndex = 3;
            // 
            // txtStationName
            // 
            this.txtStationName.Location = new System.Drawing.Point(111, 13);
            this.txtStationName.Name = "txtStationName";
            this.txtStationName.Size = new System.Drawing.Size(207, 20);
            this.txtStationName.TabIndex = 2;
            this.txtStationName.Validating += new System.ComponentModel.CancelEventHandler(this.txtStationName_Validating);
            // 
            // lblStationName
            // 
            this.lblStationName.AutoSize = true;
            this.lblStationName.Location = new System.Drawing.Point(13, 16);
            this.lblStationName.Name = "lblStationName";
            this.lblStationName.Size = new System.Drawing.Size(71, 13);
            this.lblStationName.TabIndex = 27;
            this.lblStationName.Text = "Station Name";
            // 
            // cmbLoggingInterval
            // 
            this.cmbLoggingInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLoggingInterval.FormattingEnabled = true;
            this.cmbLoggingInterval.Location = new System.Drawing.Point(420, 42);
            this.cmbLoggingInterval.Name = "cmbLoggingInterval";
            this.cmbLoggingInterval.Size = new System.Drawing.Size(55, 21);
            this.cmbLoggingInterval.TabIndex = 4;
            // 
            // cmbStationNumber
            // 
            this.cmbStationNumber.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbStationNumber.FormattingEnabled = true;
            this.cmbStationNumber.Location = new System.Drawing.Point(111, 42);
            this.cmbStationNumber.Name = "cmbStationNumber";
            this.cmbStationNumber.Size = new System.Drawing.Size(56, 21);
            this.cmbStationNumber.TabIndex = 2;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(182, 45);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(61, 13);
            this.label6.TabIndex = 4;
            this.label6.Text = "Network ID";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(335, 45);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(83, 13);
            this.label7.TabIndex = 5;
            this.label7.Text = "Logging Interval";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 45);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Station Number";
            // 
            // cmbNetworkID2
            // 
            this.cmbNetworkID2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbNetworkID2.FormattingEnabled = true;
            this.cmbNetworkID2.Location = new System.Drawing.Point(280, 42);
            this.cmbNetworkID2.Name = "cmbNetworkID2";
            this.cmbNetworkID2.Size = new System.Drawing.Size(38, 21);
            this.cmbNetworkID2.TabIndex = 28;
            // 
            // lblDateTimeValue
            // 
            this.lblDateTimeValue.AutoSize = true;
            this.lblDateTimeValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblDateTimeValue.Location = new System.Drawing.Point(104, 60);
            this.lblDateTimeValue.Name = "lblDateTimeValue";
            this.lblDateTimeValue.Size = new System.Drawing.Size(42, 13);
            this.lblDateTimeValue.TabIndex = 10;
            this.lblDateTimeValue.Text = "Today";
            // 
            // lblBatteryVoltageValue
            // 
            this.lblBatteryVoltageValue.AutoSize = true;
            this.lblBatteryVoltageValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBatteryVoltageValue.Location = new System.Drawing.Point(104, 15);
            this.lblBatteryVoltageValue.Name = "lblBatteryVoltageValue";
            this.lblBatteryVoltageValue.Size = new System.Drawing.Size(39, 13);
            this.lblBatteryVoltageValue.TabIndex = 9;
            this.lblBatteryVoltageValue.Text = "00.00";
            // 
            // lblBatteryVoltage1
            // 
            this.lblBatteryVoltage1.AutoSize = true;
            this.lblBatteryVoltage1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBatteryVoltage1.Location = new System.Drawing.Point(13, 15);
            this.lblBatteryVoltage1.Name = "lblBatteryVoltage1";
            this.lblBatteryVoltage1.Size = new System.Drawing.Size(85, 13);
            this.lblBatteryVoltage1.TabIndex = 7;
            this.lblBatteryVoltage1.Text = "Battery Voltage: ";
            // 
            // lblTimeDate
            // 
            this.lblTimeDate.AutoSize = true;
            this.lblTimeDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTimeDate.Location = new System.Drawing.Point(13, 60);
            this.lblTimeDate.Name = "lblTimeDate";
            this.lblTimeDate.Size = new System.Drawing.Size(83, 13);
            this.lblTimeDate.TabIndex = 6;
            this.lblTimeDate.Text = "Time and Date: ";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.Location = new System.Drawing.Point(173, 124);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(67, 13);
            this.label9.TabIndex = 15;
            this.label9.Text = "Input 2 Type";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.Location = new System.Drawing.Point(173, 51);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(67, 13);
            this.label8.TabIndex = 14;
            this.label8.Text = "Input 1 Type";
            // 
            // cmbPulseInput2Type
            // 
            this.cmbPulseInput2Type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPulseInput2Type.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbPulseInput2Type.FormattingEnabled = true;
            this.cmbPulseInput2Type.Location = new System.Drawing.Point(246, 121);
            this.cmbPulseInput2Type.Name = "cmbPulseInput2Type";
            this.cmbPulseInput2Type.Size = new System.Drawing.Size(106, 21);
            this.cmbPulseInput2Type.TabIndex = 15;
            // 
            // cmbPulseInput1Type
            // 
            this.cmbPulseInput1Type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPulseInput1Type.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbPulseInput1Type.FormattingEnabled = true;
            this.cmbPulseInput1Type.Location = new System.Drawing.Point(246, 48);
            this.cmbPulseInput1Type.Name = "cmbPulseInput1Type";
            this.cmbPulseInput1Type.Size = new System.Drawing.Size(106, 21);
            this.cmbPulseInput1Type.TabIndex = 14;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(173, 94);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(58, 13);
            this.label3.TabIndex = 9;
            this.label3.Text = "Input 2 Vol";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(173, 24);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(58, 13);
            this.label4.TabIndex = 10;
            this.label4.Text = "Input 1 Vol";
            // 
            // grpChannels
            // 
            this.grpChannels.Controls.Add(this.checkBox16);
            this.grpChannels.Controls.Add(this.checkBox15);
            this.grpChannels.Controls.Add(this.checkBox6);
            this.grpChannels.Controls.Add(this.label14);
            this.grpChannels.Controls.Add(this.checkBox12);
            this.grpChannels.Controls.Add(this.cmbInput4Sensor);
            this.grpChannels.Controls.Add(this.checkBox13);
            this.grpChannels.Controls.Add(this.checkBox5);
            this.grpChannels.Controls.Add(this.checkBox14);
            this.grpChannels.Controls.Add(this.label13);
            this.grpChannels.Controls.Add(this.cmbInput3Sensor);
            this.grpChannels.Controls.Add(this.checkBox3);
            this.grpChannels.Controls.Add(this.label12);
            this.grpChannels.Controls.Add(this.cmbInput2Sensor);
            this.grpChannels.Controls.Add(this.checkBox2);
            this.grpChannels.Controls.Add(this.label11);
            this.grpChannels.Controls.Add(this.checkBox10);
            this.grpChannels.Controls.Add(this.cmbInput1Sensor);
            this.grpChannels.Controls.Add(this.checkBox9);
            this.grpChannels.Controls.Add(this.checkBox8);
            this.grpChannels.Controls.Add(this.label10);
            this.grpChannels.Controls.Add(this.checkBox11);
            this.grpChannels.Controls.Add(this.checkBox7);
            this.grpChannels.Controls.Add(this.checkBox4);
            this.grpChannels.Controls.Add(this.checkBox1);
            this.grpChannels.Controls.Add(this.txtWellSensorDepth);
            this.grpChannels.Controls.Add(this.txtInput2Vol);
            this.grpChannels.Controls.Add(this.txtInput1Vol);
            this.grpChannels.Controls.Add(this.label5);
            this.grpChannels.Controls.Add(this.label1);
            this.grpChannels.Controls.Add(this.txtAnalogMax);
            this.grpChannels.Controls.Add(this.txtAnalogZero);
            this.grpChannels.Controls.Add(this.label9);
            this.grpChannels.Controls.Add(this.label8);
            this.grpChannels.Controls.Add(this.cmbPulseInput2Type);
            this.grpChannels.Controls.Add(this.cmbPulseInput1Type);
            this.grpChannels.Controls.Add(this.label3);
            this.grpChannels.Controls.Add(this.label4);
            this.grpChannels.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpChannels.Location = new System.Drawing.Point(15, 83);
            this.grpChannels.Name = "grpChannels";
            this.grpChannels.Size = new System.Drawing.Size(490, 261);
            this.grpChannels.TabIndex = 10;
            this.grpChannels.TabStop = false;
            this.grpChannels.Text = "Channels";
            // 
            // checkBox16
            // 
            this.checkBox16.AutoSize = true;
            this.checkBox16.Location = new System.Drawing.Point(46, 159);
            this.checkBox16.Name = "checkBox16";
            this.checkBox16.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.checkBox16.Size = new System.Drawing.Size(64, 17);
            this.checkBox16.TabIndex = 45;
            this.checkBox16.Tag = "19";
            this.checkBox16.Text = "SonTek";
            this.checkBox16.UseVisualStyleBackColor = true;
            this.checkBox16.CheckedChanged += new System.EventHandler(this.checkBox16_CheckedChanged);
            // 
            // checkBox15
            // 
            this.checkBox15.AutoSize = true;
            this.checkBox15.Location = new System.Drawing.Point(42, 183);
            this.checkBox15.Name = "checkBox15";
            this.checkBox15.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.checkBox15.Size = new System.Drawing.Size(68, 17);
            this.checkBox15.TabIndex = 44;
            this.checkBox15.Tag = "22";
            this.checkBox15.Text = "Air Force";
            this.checkBox15.UseVisualStyleBackColor = true;
            this.checkBox15.CheckedChanged += new System.EventHandler(this.checkBox15_CheckedChanged);
            // 
            // checkBox6
            // 
            this.checkBox6.AutoSize = true;
            this.checkBox6.Location = new System.Drawing.Point(386, 57);
            this.checkBox6.Name = "checkBox6";
            this.checkBox6.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.checkBox6.Size = new System.Drawing.Size(86, 17);
            this.checkBox6.TabIndex = 31;
            this.checkBox6.Tag = "17";
            this.checkBox6.Text = "State input 3";
            this.checkBox6.UseVisualStyleBackColor = true;
            this.checkBox6.Visible = false;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label14.Location = new System.Drawing.Point(41, 124);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(40, 13);
            this.label14.TabIndex = 43;
            this.label14.Text = "Input 4";
            // 
            // checkBox12
            // 
            this.checkBox12.AutoSize = true;
            this.checkBox12.Location = new System.Drawing.Point(385, 34);
            this.checkBox12.Name = "checkBox12";
            this.checkBox12.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.checkBox12.Size = new System.Drawing.Size(87, 17);
            this.checkBox12.TabIndex = 30;
            this.checkBox12.Tag = "16";
            this.checkBox12.Text = "Pulse input 4";
            this.checkBox12.UseVisualStyleBackColor = true;
            this.checkBox12.Visible = false;
            // 
            // cmbInput4Sensor
            // 
            this.cmbInput4Sensor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbInput4Sensor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbInput4Sensor.FormattingEnabled = true;
            this.cmbInput4Sensor.Items.AddRange(new object[] {
            "None",
            "Pulse",
            "State"});
            this.cmbInput4Sensor.Location = new System.Drawing.Point(92, 121);
            this.cmbInput4Sensor.Name = "cmbInput4Sensor";
            this.cmbInput4Sensor.Size = new System.Drawing.Size(59, 21);
            this.cmbInput4Sensor.TabIndex = 42;
            this.cmbInput4Sensor.SelectedIndexChanged += new System.EventHandler(this.cmbInput4Sensor_SelectedIndexChanged);
            // 
            // checkBox13
            // 
            this.checkBox13.AutoSize = true;
            this.checkBox13.Location = new System.Drawing.Point(385, 14);
            this.checkBox13.Name = "checkBox13";
            this.checkBox13.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.checkBox13.Size = new System.Drawing.Size(87, 17);
            this.checkBox13.TabIndex = 29;
            this.checkBox13.Tag = "15";
            this.checkBox13.Text = "Pulse input 3";
            this.checkBox13.UseVisualStyleBackColor = true;
            this.checkBox13.Visible = false;
            // 
            // checkBox5
            // 
            this.checkBox5.AutoSize = true;
            this.checkBox5.Location = new System.Drawing.Point(31, 231);
            this.checkBox5.Name = "checkBox5";
            this.checkBox5.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.checkBox5.Size = new System.Drawing.Size(79, 17);
            this.checkBox5.TabIndex = 33;
            this.checkBox5.Tag = "14";
            this.checkBox5.Text = "Well Depth";
            this.checkBox5.UseVisualStyleBackColor = true;
            this.checkBox5.CheckedChanged += new System.EventHandler(this.checkBox5_CheckedChanged);
            // 
            // checkBox14
            // 
            this.checkBox14.AutoSize = true;
            this.checkBox14.Location = new System.Drawing.Point(385, 77);
            this.checkBox14.Name = "checkBox14";
            this.checkBox14.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.checkBox14.Size = new System.Drawing.Size(86, 17);
            this.checkBox14.TabIndex = 32;
            this.checkBox14.Tag = "18";
            this.checkBox14.Text = "State input 4";
            this.checkBox14.UseVisualStyleBackColor = true;
            this.checkBox14.Visible = false;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label13.Location = new System.Drawing.Point(41, 90);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(40, 13);
            this.label13.TabIndex = 41;
            this.label13.Text = "Input 3";
            // 
            // cmbInput3Sensor
            // 
            this.cmbInput3Sensor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbInput3Sensor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbInput3Sensor.FormattingEnabled = true;
            this.cmbInput3Sensor.Items.AddRange(new object[] {
            "None",
            "Pulse",
            "State"});
            this.cmbInput3Sensor.Location = new System.Drawing.Point(92, 87);
            this.cmbInput3Sensor.Name = "cmbInput3Sensor";
            this.cmbInput3Sensor.Size = new System.Drawing.Size(59, 21);
            this.cmbInput3Sensor.TabIndex = 40;
            this.cmbInput3Sensor.SelectedIndexChanged += new System.EventHandler(this.cmbInput3Sensor_SelectedIndexChanged);
            // 
            // checkBox3
            // 
            this.checkBox3.AutoSize = true;
            this.checkBox3.Location = new System.Drawing.Point(20, 207);
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.checkBox3.Size = new System.Drawing.Size(90, 17);
            this.checkBox3.TabIndex = 32;
            this.checkBox3.Tag = "13";
            this.checkBox3.Text = "Hydro Logger";
            this.checkBox3.UseVisualStyleBackColor = true;
            this.checkBox3.CheckedChanged += new System.EventHandler(this.checkBox3_CheckedChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label12.Location = new System.Drawing.Point(41, 56);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(40, 13);
            this.label12.TabIndex = 39;
            this.label12.Text = "Input 2";
            // 
            // cmbInput2Sensor
            // 
            this.cmbInput2Sensor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbInput2Sensor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbInput2Sensor.FormattingEnabled = true;
            this.cmbInput2Sensor.Items.AddRange(new object[] {
            "None",
            "Pulse",
            "State"});
            this.cmbInput2Sensor.Location = new System.Drawing.Point(92, 53);
            this.cmbInput2Sensor.Name = "cmbInput2Sensor";
            this.cmbInput2Sensor.Size = new System.Drawing.Size(59, 21);
            this.cmbInput2Sensor.TabIndex = 38;
            this.cmbInput2Sensor.SelectedIndexChanged += new System.EventHandler(this.cmbInput2Sensor_SelectedIndexChanged);
            // 
            // checkBox2
            // 
            this.checkBox2.AutoSize = true;
            this.checkBox2.Location = new System.Drawing.Point(157, 183);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.checkBox2.Size = new System.Drawing.Size(59, 17);
            this.checkBox2.TabIndex = 16;
            this.checkBox2.Tag = "12";
            this.checkBox2.Text = "Analog";
            this.checkBox2.UseVisualStyleBackColor = true;
            this.checkBox2.CheckedChanged += new System.EventHandler(this.checkBox2_CheckedChanged);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label11.Location = new System.Drawing.Point(41, 22);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(40, 13);
            this.label11.TabIndex = 37;
            this.label11.Text = "Input 1";
            // 
            // checkBox10
            // 
            this.checkBox10.AutoSize = true;
            this.checkBox10.Location = new System.Drawing.Point(386, 159);
            this.checkBox10.Name = "checkBox10";
            this.checkBox10.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.checkBox10.Size = new System.Drawing.Size(86, 17);
            this.checkBox10.TabIndex = 10;
            this.checkBox10.Tag = "10";
            this.checkBox10.Text = "State input 1";
            this.checkBox10.UseVisualStyleBackColor = true;
            this.checkBox10.Visible = false;
            // 
            // cmbInput1Sensor
            // 
            this.cmbInput1Sensor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbInput1Sensor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbInput1Sensor.FormattingEnabled = true;
            this.cmbInput1Sensor.Items.AddRange(new object[] {
            "None",
            "Pulse",
            "State"});
            this.cmbInput1Sensor.Location = new System.Drawing.Point(92, 19);
            this.cmbInput1Sensor.Name = "cmbInput1Sensor";
            this.cmbInput1Sensor.Size = new System.Drawing.Size(59, 21);
            this.cmbInput1Sensor.TabIndex = 36;
            this.cmbInput1Sensor.SelectedIndexChanged += new System.EventHandler(this.cmbInput1Sensor_SelectedIndexChanged);
            // 
            // checkBox9
            // 
            this.checkBox9.AutoSize = true;
            this.checkBox9.Location = new System.Drawing.Point(64, 106);
            this.checkBox9.Name = "checkBox9";
            this.checkBox9.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.checkBox9.Size = new System.Drawing.Size(87, 17);
            this.checkBox9.TabIndex = 9;
            this.checkBox9.Tag = "9";
            this.checkBox9.Text = "Pulse input 2";
            this.checkBox9.UseVisualStyleBackColor = true;
            this.checkBox9.Visible = false;
            this.checkBox9.CheckedChanged += new System.EventHandler(this.checkBox9_CheckedChanged);
            // 
            // checkBox8
            // 
            this.checkBox8.AutoSize = true;
            this.checkBox8.Checked = true;
            this.checkBox8.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox8.Location = new System.Drawing.Point(63, 38);
            this.checkBox8.Name = "checkBox8";
            this.checkBox8.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.checkBox8.Size = new System.Drawing.Size(87, 17);
            this.checkBox8.TabIndex = 8;
            this.checkBox8.Tag = "8";
            this.checkBox8.Text = "Pulse input 1";
            this.checkBox8.UseVisualStyleBackColor = true;
            this.checkBox8.Visible = false;
            this.checkBox8.CheckedChanged += new System.EventHandler(this.checkBox8_CheckedChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(128, 231);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(72, 13);
            this.label10.TabIndex = 35;
            this.label10.Text = "Sensor Depth";
            // 
            // checkBox11
            // 
            this.checkBox11.AutoSize = true;
            this.checkBox11.Location = new System.Drawing.Point(386, 183);
            this.checkBox11.Name = "checkBox11";
            this.checkBox11.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.checkBox11.Size = new System.Drawing.Size(86, 17);
            this.checkBox11.TabIndex = 11;
            this.checkBox11.Tag = "11";
            this.checkBox11.Text = "State input 2";
            this.checkBox11.UseVisualStyleBackColor = true;
            this.checkBox11.Visible = false;
            // 
            // checkBox7
            // 
            this.checkBox7.AutoSize = true;
            this.checkBox7.Location = new System.Drawing.Point(152, 159);
            this.checkBox7.Name = "checkBox7";
            this.checkBox7.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.checkBox7.Size = new System.Drawing.Size(64, 17);
            this.checkBox7.TabIndex = 7;
            this.checkBox7.Tag = "7";
            this.checkBox7.Text = "Air temp";
            this.checkBox7.UseVisualStyleBackColor = true;
            this.checkBox7.CheckedChanged += new System.EventHandler(this.checkBox7_CheckedChanged);
            // 
            // checkBox4
            // 
            this.checkBox4.AutoSize = true;
            this.checkBox4.Location = new System.Drawing.Point(257, 183);
            this.checkBox4.Name = "checkBox4";
            this.checkBox4.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.checkBox4.Size = new System.Drawing.Size(112, 17);
            this.checkBox4.TabIndex = 6;
            this.checkBox4.Tag = "4";
            this.checkBox4.Text = "Aquaflex 2 Sensor";
            this.checkBox4.UseVisualStyleBackColor = true;
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(257, 159);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.checkBox1.Size = new System.Drawing.Size(112, 17);
            this.checkBox1.TabIndex = 5;
            this.checkBox1.Tag = "1";
            this.checkBox1.Text = "Aquaflex 1 Sensor";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // txtWellSensorDepth
            // 
            this.txtWellSensorDepth.Location = new System.Drawing.Point(204, 228);
            this.txtWellSensorDepth.Name = "txtWellSensorDepth";
            this.txtWellSensorDepth.Size = new System.Drawing.Size(69, 20);
            this.txtWellSensorDepth.TabIndex = 34;
            this.txtWellSensorDepth.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSensorDepth_KeyDown);
            this.txtWellSensorDepth.Validating += new System.ComponentModel.CancelEventHandler(this.txtSensorDepth_Validating);
            // 
            // txtInput2Vol
            // 
            this.txtInput2Vol.Location = new System.Drawing.Point(246, 91);
            this.txtInput2Vol.Name = "txtInput2Vol";
            this.txtInput2Vol.Size = new System.Drawing.Size(106, 20);
            this.txtInput2Vol.TabIndex = 31;
            this.txtInput2Vol.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtInput2Vol_KeyDown);
            this.txtInput2Vol.Validating += new System.ComponentModel.CancelEventHandler(this.txtInput2Vol_Validating);
            // 
            // txtInput1Vol
            // 
            this.txtInput1Vol.Location = new System.Drawing.Point(246, 20);
            this.txtInput1Vol.Name = "txtInput1Vol";
            this.txtInput1Vol.Size = new System.Drawing.Size(106, 20);
            this.txtInput1Vol.TabIndex = 29;
            this.txtInput1Vol.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtInput1Vol_KeyDown);
            this.txtInput1Vol.Validating += new System.ComponentModel.CancelEventHandler(this.txtInput1Vol_Validating);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(289, 207);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(63, 13);
            this.label5.TabIndex = 30;
            this.label5.Text = "Analog Max";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(135, 207);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 13);
            this.label1.TabIndex = 29;
            this.label1.Text = "Analog Zero";
            // 
            // txtAnalogMax
            // 
            this.txtAnalogMax.Location = new System.Drawing.Point(399, 204);
            this.txtAnalogMax.Name = "txtAnalogMax";
            this.txtAnalogMax.Size = new System.Drawing.Size(72, 20);
            this.txtAnalogMax.TabIndex = 18;
            this.txtAnalogMax.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtAnalogMax_KeyDown);
            this.txtAnalogMax.Validating += new System.ComponentModel.CancelEventHandler(this.txtAnalogMax_Validating);
            // 
            // txtAnalogZero
            // 
            this.txtAnalogZero.Location = new System.Drawing.Point(204, 203);
            this.txtAnalogZero.Name = "txtAnalogZero";
            this.txtAnalogZero.Size = new System.Drawing.Size(69, 20);
            this.txtAnalogZero.TabIndex = 17;
            this.txtAnalogZero.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtAnalogZero_KeyDown);
            this.txtAnalogZero.Validating += new System.ComponentModel.CancelEventHandler(this.txtAnalogZero_Validating);
            // 
            // grpStationInfo
            // 
            this.grpStationInfo.Controls.Add(this.lblRadioFirmwareVersionValue);
            this.grpStationInfo.Controls.Add(this.lblRadioFirmwareVersion);
            this.grpStationInfo.Controls.Add(this.lblVersionValue);
            this.grpStationInfo.Controls.Add(this.lblVersion);
            this.grpStationInfo.Controls.Add(this.lblAquaflexSerial2Value);
            this.grpStationInfo.Controls.Add(this.lblAquaflexSerial2);
            this.grpStationInfo.Controls.Add(this.lblAquaflexSerial1Value);
            this.grpStationInfo.Controls.Add(this.lblAquaflexSerial1);
            this.grpStationInfo.Controls.Add(this.lblRadioIDValue);
            this.grpStationInfo.Controls.Add(this.lblRadioID);
            this.grpStationInfo.Controls.Add(this.lblLoggingValue);
            this.grpStationInfo.Controls.Add(this.lblLogging);
            this.grpStationInfo.Controls.Add(this.lblDateTimeValue);
            this.grpStationInfo.Controls.Add(this.lblTimeDate);
            this.grpStationInfo.Controls.Add(this.lblBatteryVoltageValue);
            this.grpStationInfo.Controls.Add(this.lblBatteryVoltage1);
            this.grpStationInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpStationInfo.Location = new System.Drawing.Point(15, 346);
            this.grpStationInfo.Name = "grpStationInfo";
            this.grpStationInfo.Size = new System.Drawing.Size(490, 85);
            this.grpStationInfo.TabIndex = 26;
            this.grpStationInfo.TabStop = false;
            this.grpStationInfo.Text = "Station Information";
            // 
            // lblRadioFirmwareVersionValue
            // 
            this.lblRadioFirmwareVersionValue.AutoSize = true;
            this.lblRadioFirmwareVersionValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblRadioFirmwareVersionValue.Location = new System.Drawing.Point(421, 60);
            this.lblRadioFirmwareVersionValue.Name = "lblRadioFirmwareVersionValue";
            this.lblRadioFirmwareVersionValue.Size = new System.Drawing.Size(15, 13);
            this.lblRadioFirmwareVersionValue.TabIndex = 22;
            this.lblRadioFirmwareVersionValue.Text = "--";
            // 
            // lblRadioFirmwareVersion
            // 
            this.lblRadioFirmwareVersion.AutoSize = true;
            this.lblRadioFirmwareVersion.Location = new System.Drawing.Point(340, 60);
            this.lblRadioFirmwareVersion.Name = "lblRadioFirmwareVersion";
            this.lblRadioFirmwareVersion.Size = new System.Drawing.Size(86, 13);
            this.lblRadioFirmwareVersion.TabIndex = 21;
            this.lblRadioFirmwareVersion.Text = "Radio Firmware: ";
            // 
            // lblVersionValue
            // 
            this.lblVersionValue.AutoSize = true;
            this.lblVersionValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblVersionValue.Location = new System.Drawing.Point(104, 45);
            this.lblVersionValue.Name = "lblVersionValue";
            this.lblVersionValue.Size = new System.Drawing.Size(15, 13);
            this.lblVersionValue.TabIndex = 20;
            this.lblVersionValue.Text = "--";
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new System.Drawing.Point(13, 45);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(45, 13);
            this.lblVersion.TabIndex = 19;
            this.lblVersion.Text = "Version:";
            // 
            // lblAquaflexSerial2Value
            // 
            this.lblAquaflexSerial2Value.AutoSize = true;
            this.lblAquaflexSerial2Value.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblAquaflexSerial2Value.Location = new System.Drawing.Point(340, 45);
            this.lblAquaflexSerial2Value.Name = "lblAquaflexSerial2Value";
            this.lblAquaflexSerial2Value.Size = new System.Drawing.Size(15, 13);
            this.lblAquaflexSerial2Value.TabIndex = 18;
            this.lblAquaflexSerial2Value.Text = "--";
            // 
            // lblAquaflexSerial2
            // 
            this.lblAquaflexSerial2.AutoSize = true;
            this.lblAquaflexSerial2.Location = new System.Drawing.Point(230, 45);
            this.lblAquaflexSerial2.Name = "lblAquaflexSerial2";
            this.lblAquaflexSerial2.Size = new System.Drawing.Size(104, 13);
            this.lblAquaflexSerial2.TabIndex = 17;
            this.lblAquaflexSerial2.Text = "Aquaflex 2 Serial no:";
            // 
            // lblAquaflexSerial1Value
            // 
            this.lblAquaflexSerial1Value.AutoSize = true;
            this.lblAquaflexSerial1Value.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblAquaflexSerial1Value.Location = new System.Drawing.Point(340, 30);
            this.lblAquaflexSerial1Value.Name = "lblAquaflexSerial1Value";
            this.lblAquaflexSerial1Value.Size = new System.Drawing.Size(15, 13);
            this.lblAquaflexSerial1Value.TabIndex = 16;
            this.lblAquaflexSerial1Value.Text = "--";
            // 
            // lblAquaflexSerial1
            // 
            this.lblAquaflexSerial1.AutoSize = true;
            this.lblAquaflexSerial1.Location = new System.Drawing.Point(230, 30);
            this.lblAquaflexSerial1.Name = "lblAquaflexSerial1";
            this.lblAquaflexSerial1.Size = new System.Drawing.Size(104, 13);
            this.lblAquaflexSerial1.TabIndex = 15;
            this.lblAquaflexSerial1.Text = "Aquaflex 1 Serial no:";
            // 
            // lblRadioIDValue
            // 
            this.lblRadioIDValue.AutoSize = true;
            this.lblRadioIDValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRadioIDValue.Location = new System.Drawing.Point(288, 15);
            this.lblRadioIDValue.Name = "lblRadioIDValue";
            this.lblRadioIDValue.Size = new System.Drawing.Size(15, 13);
            this.lblRadioIDValue.TabIndex = 14;
            this.lblRadioIDValue.Text = "--";
            // 
            // lblRadioID
            // 
            this.lblRadioID.AutoSize = true;
            this.lblRadioID.Location = new System.Drawing.Point(230, 15);
            this.lblRadioID.Name = "lblRadioID";
            this.lblRadioID.Size = new System.Drawing.Size(52, 13);
            this.lblRadioID.TabIndex = 13;
            this.lblRadioID.Text = "Radio ID:";
            // 
            // lblLoggingValue
            // 
            this.lblLoggingValue.AutoSize = true;
            this.lblLoggingValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblLoggingValue.Location = new System.Drawing.Point(104, 30);
            this.lblLoggingValue.Name = "lblLoggingValue";
            this.lblLoggingValue.Size = new System.Drawing.Size(54, 13);
            this.lblLoggingValue.TabIndex = 12;
            this.lblLoggingValue.Text = "Stopped";
            // 
            // lblLogging
            // 
            this.lblLogging.AutoSize = true;
            this.lblLogging.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLogging.Location = new System.Drawing.Point(13, 30);
            this.lblLogging.Name = "lblLogging";
            this.lblLogging.Size = new System.Drawing.Size(48, 13);
            this.lblLogging.TabIndex = 11;
            this.lblLogging.Text = "Logging:";
            // 
            // btn_ClearForm
            // 
            this.btn_ClearForm.Location = new System.Drawing.Point(545, 371);
            this.btn_ClearForm.Name = "btn_ClearForm";
            this.btn_ClearForm.Size = new System.Drawing.Size(104, 37);
            this.btn_ClearForm.TabIndex = 27;
            this.btn_ClearForm.Text = "Clear Data";
            this.btn_ClearForm.UseVisualStyleBackColor = true;
            this.btn_ClearForm.Click += new System.EventHandler(this.btn_ClearForm_Click);
            // 
            // progressBar
            // 
            this.progressBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar.Location = new System.Drawing.Point(0, 518);
            this.progressBar.Margin = new System.Windows.Forms.Padding(2);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(519, 19);
            this.progressBar.TabIndex = 28;
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.AlwaysBlink;
            this.errorProvider.ContainerControl = this;
            // 
            // StationDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(665, 537);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.btn_ClearForm);
            this.Controls.Add(this.grpStationInfo);
            this.Controls.Add(this.grpChannels);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "StationDetails";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Station Details";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.StationDetails_FormClosing);
            this.Load += new System.EventHandler(this.StationDetails_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.grpChannels.ResumeLayout(false);
            this.grpChannels.PerformLayout();
            this.grpStationInfo.ResumeLayout(false);
            this.grpStationInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
