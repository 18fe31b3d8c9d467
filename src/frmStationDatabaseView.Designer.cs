namespace CyveVo
{
	using System.Windows.Forms;

	public partial class frmStationDatabaseView : Form
	{
		private System.ComponentModel.IContainer components;

		private DataGridView dataGridView1;
		private GroupBox groupBox1;
		private Button btnUpdateRecords;
		private Button btnDeleteRecord;
		private Button btnDownloadNow;
		private Button btnCreateCSV;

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

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.dataGridView1 = new System.Windows.Forms.DataGridView();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnUpdateRecords = new System.Windows.Forms.Button();
			this.btnDeleteRecord = new System.Windows.Forms.Button();
			this.btnDownloadNow = new System.Windows.Forms.Button();
			this.btnCreateCSV = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// dataGridView1
			// 
			this.dataGridView1.AllowUserToAddRows = false;
			this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
			this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView1.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
			this.dataGridView1.Location = new System.Drawing.Point(0, 0);
			this.dataGridView1.Name = "dataGridView1";
			this.dataGridView1.Size = new System.Drawing.Size(784, 292);
			this.dataGridView1.TabIndex = 0;
			this.dataGridView1.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellValueChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.groupBox1.Controls.Add(this.btnCreateCSV);
			this.groupBox1.Controls.Add(this.btnDownloadNow);
			this.groupBox1.Controls.Add(this.btnDeleteRecord);
			this.groupBox1.Controls.Add(this.btnUpdateRecords);
			this.groupBox1.Location = new System.Drawing.Point(12, 310);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(582, 64);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Database Controls";
			// 
			// btnUpdateRecords
			// 
			this.btnUpdateRecords.Location = new System.Drawing.Point(6, 19);
			this.btnUpdateRecords.Name = "btnUpdateRecords";
			this.btnUpdateRecords.Size = new System.Drawing.Size(85, 32);
			this.btnUpdateRecords.TabIndex = 0;
			this.btnUpdateRecords.Text = "Update";
			this.btnUpdateRecords.UseVisualStyleBackColor = true;
			this.btnUpdateRecords.Click += new System.EventHandler(this.btnUpdateRecords_Click);
			// 
			// btnDeleteRecord
			// 
			this.btnDeleteRecord.Location = new System.Drawing.Point(97, 19);
			this.btnDeleteRecord.Name = "btnDeleteRecord";
			this.btnDeleteRecord.Size = new System.Drawing.Size(85, 32);
			this.btnDeleteRecord.TabIndex = 1;
			this.btnDeleteRecord.Text = "Delete";
			this.btnDeleteRecord.UseVisualStyleBackColor = true;
			this.btnDeleteRecord.Click += new System.EventHandler(this.btnDeleteRecord_Click);
			// 
			// btnDownloadNow
			// 
			this.btnDownloadNow.Location = new System.Drawing.Point(188, 19);
			this.btnDownloadNow.Name = "btnDownloadNow";
			this.btnDownloadNow.Size = new System.Drawing.Size(101, 32);
			this.btnDownloadNow.TabIndex = 2;
			this.btnDownloadNow.Text = "Download Now";
			this.btnDownloadNow.UseVisualStyleBackColor = true;
			this.btnDownloadNow.Click += new System.EventHandler(this.btnDownloadNow_Click);
			// 
			// btnCreateCSV
			// 
			this.btnCreateCSV.Location = new System.Drawing.Point(475, 19);
			this.btnCreateCSV.Name = "btnCreateCSV";
			this.btnCreateCSV.Size = new System.Drawing.Size(101, 32);
			this.btnCreateCSV.TabIndex = 3;
			this.btnCreateCSV.Text = "Create CSV File";
			this.btnCreateCSV.UseVisualStyleBackColor = true;
			this.btnCreateCSV.Click += new System.EventHandler(this.btnCreateCSV_Click);
			// 
			// frmStationDatabaseView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(784, 390);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.dataGridView1);
			this.Name = "frmStationDatabaseView";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Station Database View";
			this.Shown += new System.EventHandler(this.DataForm_Shown);
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
