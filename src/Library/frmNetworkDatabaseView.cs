using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.OleDb;

namespace CyveVo.Library {
	//--------------------------------------------------------------------------
	/// <summary>
	/// Form for viewing the station database
    /// Displays a dataGrid view with the station details
	/// </summary>
	public class frmNetworkDatabaseView : Form {

		//Member variables
		private string _station_db_con;
		private SystemEnviromentManager.RegistryManager _systemSettings;
		private System.Diagnostics.TraceListener _debugListener;
		private System.Collections.ArrayList _rowChangedList = new System.Collections.ArrayList();
		private string _JET_OLEDB_CONNECTION = "Provider=Microsoft.Jet.OLEDB.4.0; data source=";
      
		//--------------------------------------------------------------------------
        /// <summary>
        /// Class constructor
        /// </summary>
		public frmNetworkDatabaseView()
		{
			//Required by the windows form designer
			InitializeComponent();					

			_systemSettings = new SystemEnviromentManager.RegistryManager();
			
			//build the database connection
			_station_db_con = _JET_OLEDB_CONNECTION + _systemSettings.StationDatabase;

            //Set the column headder style to the proper format based on the system font
            dataGridView1.ColumnHeadersBorderStyle = ProperColumnHeadersBorderStyle;

			// Get the debug listner
			foreach (System.Diagnostics.TraceListener item in System.Diagnostics.Trace.Listeners)
			{
				// The match is made on the type name string, and if several listeners match, the
				// last one wins. The field stays null when none match.
				if (item.GetType().Name == "DebugTraceListener")
				{
					_debugListener = item;
				}
			}
		}
		//--------------------------------------------------------------------------
		/// <summary>
		/// Loads the station database into the Data Grid
		/// </summary>
		private void DisplayStationDatabase()
		{
            //Build the query to select all the details but re-order the columns to suit.
			string display_query = "SELECT Download, NetworkName AS [Network Name], NetworkCode As [Network Code], IPNumber AS [IP Number], Port, AquaflexDBPath AS [Aquaflex Database], ID FROM NetworkSettings ORDER BY NetworkCode";

            //Attempt to connect to the station database
			OleDbConnection sql_connect = new OleDbConnection(_station_db_con);
			OleDbDataAdapter dAdapter = new OleDbDataAdapter();
			dAdapter.SelectCommand = new OleDbCommand(display_query,sql_connect);

			try 
			{
				sql_connect.Open();
				DataTable table1 = new DataTable();
				dAdapter.Fill(table1);

				//tell the data grid control what to display
				dataGridView1.DataSource = table1;
				table1.Dispose();
			}
						
			catch (OleDbException oleDbEx)
			{
				// Both branches show the same advice, but for this error code the provider's
				// message text is left out.
				if (oleDbEx.ErrorCode == -2147217904)
				{
					MessageBox.Show("There is a problem with viewing the Station database.\r\nPlease check you have the latest database version", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				} else {
					MessageBox.Show("There is a problem with viewing the Station database.\r\nPlease check you have the latest database version" + Environment.NewLine + oleDbEx.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				if (_debugListener != null) {
					_debugListener.Flush();
					_debugListener.WriteLine("Station Database Read Error\r\n" + oleDbEx.Message);
				}
			}

			catch (Exception ex) 
			{
				MessageBox.Show("There is a problem with viewing the Station database.\r\nPlease check you have the latest database version" + Environment.NewLine + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				if (_debugListener != null) {
					_debugListener.Flush();
					_debugListener.WriteLine("Station Database Read Error\r\n" + ex.Message);
				}

			}

			finally
			{
                //Clean up
				sql_connect.Close();
				sql_connect.Dispose();
				dAdapter.Dispose();
			}

		}
		//---------------------------------------------------------------------------
        /// <summary>
        /// Private properties
        /// Corrects the data grid view column headers appearance depending upon the system font
        /// </summary>
        private static DataGridViewHeaderBorderStyle ProperColumnHeadersBorderStyle
        {
            get
            {
                //If the font is selegoe ui use the DataGridViewHeaderBorderStyle.None
                if (SystemFonts.MessageBoxFont.Name == "Segoe UI")
                {
                    return DataGridViewHeaderBorderStyle.None;
                }

                //All other font types use the DataGridViewHeaderBorderStyle.Raised
                return DataGridViewHeaderBorderStyle.Raised;
            }
        }

		//---------------------------------------------------------------------------
		#region Form Events

		private void DataForm_Shown(object sender, System.EventArgs e) {

			//Display the database
			DisplayStationDatabase();
			this.Refresh();			

		}

		private void DataForm_FormClosing(object sender, FormClosingEventArgs e) {

			// Check to see if the user has made a change and not updated
			if (_rowChangedList.Count > 0) {

				DialogResult response = MessageBox.Show("You have made changes but have not update the database!\r\nAre you sure you want to exit?", "Information", MessageBoxButtons.YesNo, MessageBoxIcon.Information);

				if (response != DialogResult.Yes) {
					// Cancelling keeps the form open with the unsaved rows still listed.
					e.Cancel = true;
				}
			}
			
			//ok lets clear things up
			if (!e.Cancel) {
				// The debug listener is the application's, still registered: let it go, do not dispose it.
				_debugListener = null;
			}
		}
		//-------------------------------------------------------------
		private void btnDeleteRecord_Click(object sender, System.EventArgs e) {
            //Get the current DataGridView row
			DataGridViewRow workingRow = dataGridView1.CurrentRow;
			string errorMessage = "";

			if (workingRow != null) {
                //Ask the user if they really want to delete a record.
				DialogResult result;
				result = MessageBox.Show("Are you sure you want to delete Network - " + workingRow.Cells["Network Name"].Value.ToString(), "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

				if (result == DialogResult.Yes) {
					try {
						DatabaseControl dc = new DatabaseControl();
                        //Attempt to delete the row
						if (dc.Delete_NetworkDatabaseRow((int)workingRow.Cells["ID"].Value) > 0) {

                            //Get the current network setting
							SystemEnviromentManager.RegistryManager rm = new SystemEnviromentManager.RegistryManager();

							//Check to see if the this is the current network
							string currentNetwork = rm.NetworkCode;
                            
                            //Network codes can only be a length of 4
							if (currentNetwork.Length == 4) {
								if (currentNetwork == workingRow.Cells["Network Code"].Value.ToString()) {

                                    //Remove network code from the registry
									rm.NetworkCode = "";
								}
							}

                            //Show the networks that remain
							DisplayStationDatabase();

						} else {
                            errorMessage = "Unable to delete the selected row!\r\nPlease check the integrity of the Station Database";
						}
					} catch (Exception ex) {
                        errorMessage = "Unable to delete the selected row due to a Station Database error\r\n" + ex.Message;
					}
				}
			} else {
                MessageBox.Show("No more records to delete!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}

            //Raise the error message if there is one.
			if (errorMessage.Length > 0) {
				MessageBox.Show(errorMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}			
		}

		private void btnUpdateRecords_Click(object sender, System.EventArgs e) {
            //Get the updated data grid view rows
			DataGridViewRowCollection dgrc = dataGridView1.Rows;
			
            //The confirmation message listing the networks that have been updated
            string updateMessage = "Are you sure you want to update the following Station details?\r\n";
			bool hasUpdates = false;
            //An error message
			string errorMessage = "";
            //Current network ID
            string currentRowID = "";

            //Iterate through them and add the network name , code to the update message
			foreach (DataGridViewRow item in dgrc) {
				// IDs are compared as strings because CellValueChanged stores the ID cell's
				// ToString() value in the list.
				if (_rowChangedList.Contains(item.Cells["ID"].Value.ToString())) {
					updateMessage += "Network Name - " + item.Cells["Network Name"].Value.ToString() + ", Code - " + item.Cells["Network Code"].Value.ToString() + Environment.NewLine;
					hasUpdates = true;
				}
			}

            //Are there any updates?
			if (hasUpdates) {

                //Ask the user if they are really sure
                DialogResult result = MessageBox.Show(updateMessage, "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

				if (result == DialogResult.Yes) {
					DatabaseControl dc = new DatabaseControl();	
                    //Iterate through the DataGridView to get the updated rows
					foreach (DataGridViewRow item in dgrc) {
						// Only rows recorded in the changed list are written, so edits that never
						// raised CellValueChanged are not saved.
						if (_rowChangedList.Contains(item.Cells["ID"].Value.ToString())) {
							try {

                                //Set the current row uid
                                currentRowID = item.Cells["ID"].Value.ToString();

                                //Get the updated row values
                                NetworkSettings ns = CheckRowValues(item);

                                bool download = Convert.ToBoolean(item.Cells["Download"].Value);

                                //Update the database
                                if (ns.Set) {
								    int recUpdate = dc.Update_NetworkDatabaseRow(ns, download);
							
								    // A count below 1 means no record matched the row's ID, so
								    // nothing was written.
								    if (recUpdate < 1) {
									    errorMessage += "Network Name - " + item.Cells["Network Name"].Value.ToString() + Environment.NewLine;
								    } else {
                                        //Update the changed rows array
									    _rowChangedList.Remove(currentRowID);
								    }
                                } else {
                                    errorMessage += "Error updating network - " + item.Cells["Network Name"].Value.ToString() + Environment.NewLine;
                                }

							} catch (Exception ex) {
                                errorMessage += "Error updating network - " + item.Cells["Network Name"].Value.ToString() + Environment.NewLine + ex.Message + Environment.NewLine;
							}
						}
					}

                    //Inform user of any problems updating the database
					if (errorMessage.Length > 0) {
						string mess = errorMessage + Environment.NewLine + "Please check the integrity of the Station Database";
						MessageBox.Show(mess, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
		}

        private NetworkSettings CheckRowValues(DataGridViewRow item) {

            NetworkSettings ns = new NetworkSettings();

            //Check for empty descriptors
            if (item.Cells["Network Name"].Value == System.DBNull.Value) {
                ns.NetworkName = "";
            } else {
                ns.NetworkName = item.Cells["Network Name"].Value.ToString();
            }

            if (item.Cells["Aquaflex Database"].Value == System.DBNull.Value) {
                ns.AquaflexDatabasePath = "";
            } else {
                ns.AquaflexDatabasePath = item.Cells["Aquaflex Database"].Value.ToString();
            }

            //The other updatable values ie. port number can not be null - net error in the first place)
            ns.IPAddress = item.Cells["IP Number"].Value.ToString();
            // Network Code, Port and ID are converted rather than cast because the cell values
            // come from the database as boxed objects. For example, a Port cell holding "502"
            // becomes 502.
            ns.NetworkCodeNumber = Convert.ToInt32(item.Cells["Network Code"].Value);
            ns.PortNumber = Convert.ToInt32(item.Cells["Port"].Value);
            ns.ID = Convert.ToInt32(item.Cells["ID"].Value);

            // Set is always true on return. Bad values throw before reaching this line instead of
            // returning an unset result.
            ns.Set = true;

            return ns;
        }


		private void btnCreateCSV_Click(object sender, EventArgs e) {

			QuickUtilities qu = new QuickUtilities();

			try {
                // The grid is passed by ref, so the utility can replace the reference held in this
                // field.
                qu.DataGrid_2_CSV(ref dataGridView1, "Network Details");
			} catch (Exception ex) {
				MessageBox.Show("Problem writing the CSV file to the PC\r\n\r\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

        #region Currently not used
		private void btnSelectAll_Click(object sender, EventArgs e) {

			for (int r=0; r<dataGridView1.Rows.Count; r++) {
			}
		}

		private void btnSelectNone_Click(object sender, EventArgs e) {
		}

        #endregion

        #region DataGridView Events
        private void dataGridView1_CellValueChanged(object sender, DataGridViewCellEventArgs e) {

			DataGridView dgv = (DataGridView)sender;
			DataGridViewRow row = dgv.CurrentRow;

            //Get the changed rows uid and add it to an ArrayList
			string network_id = row.Cells["ID"].Value.ToString();

			// The list holds each ID only once, however many cells in the row change.
			if (!_rowChangedList.Contains(network_id)) {
				_rowChangedList.Add(network_id);
			}

            //Refresh the DataGridView (each cell)
			dgv.Refresh();
			row.Dispose();
		}
		//----------------------------------------------------
		private void dataGridView1_CellValidating(object sender, DataGridViewCellValidatingEventArgs e) {

			//IP Number field (column index 3)
			if (e.ColumnIndex == 3) {
				string newCellValue = e.FormattedValue.ToString();

				QuickUtilities qu = new QuickUtilities();

				if (!qu.IsValidIPAddress(newCellValue)) {
					DataGridView dataGridView = (DataGridView)sender;
					// RefreshEdit puts the cell's committed value back into the editor. Cancelling
					// then keeps focus on the cell until a valid entry is made.
					dataGridView.RefreshEdit();
					e.Cancel = true;
				}
			}

            //Network or Port (column index 2 & 4)
            if (e.ColumnIndex == 2 || e.ColumnIndex == 4) {
                int newCellValue;
                bool valueSet = Int32.TryParse(e.FormattedValue.ToString(), out newCellValue);

                if (!valueSet) {
                    DataGridView dataGridView = (DataGridView)sender;
					dataGridView.RefreshEdit();
					e.Cancel = true;
                }
            }
        }
		//---------------------------------------------------------
		private void dataGridView1_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e) {
			Console.Write(e.ColumnIndex);
		}
		//---------------------------------------------------------
		//Handle DataGridView errors
		private void dataGridView1_DataError(object sender, DataGridViewDataErrorEventArgs e) {}
		//---------------------------------------------------------
		private void dataGridView1_DoubleClick(object sender, EventArgs e) {
            
            //Get the DataGridView - sorts multiple grids out
            DataGridView dataGridView = (DataGridView)sender;

            //Check to see if it the Aquaflex Database column (6th column)
            if (dataGridView.CurrentCell != null && dataGridView.CurrentCell.ColumnIndex == 5) {

                //Check to see if user has chosen any file
                if (openFileDialog.ShowDialog(this) == DialogResult.OK && openFileDialog.FileName.Length != 0) {
                    dataGridView.CurrentCell.Value = openFileDialog.FileName;

                    //Commit the DataGrid changes ie. update the file path cell.
                    dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            }
		}
        #endregion

		#endregion
				
		//---------------------------------------------------------------------------
		#region Windows Form Designer generated code
		///<summary>
		/// Clean up any resources being used.
		///</summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}

            if (_debugListener != null)
            {
                _debugListener = null;
            }

            if (_systemSettings != null)
            {
                _systemSettings = null;
            }

			base.Dispose(disposing);
		}
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmNetworkDatabaseView));
			this.dataGridView1 = new System.Windows.Forms.DataGridView();
			this.btnDeleteRecord = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnCreateCSV = new System.Windows.Forms.Button();
			this.btnUpdateRecords = new System.Windows.Forms.Button();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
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
			this.dataGridView1.Size = new System.Drawing.Size(606, 252);
			this.dataGridView1.TabIndex = 0;
			this.dataGridView1.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellValueChanged);
			this.dataGridView1.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dataGridView1_CellBeginEdit);
			this.dataGridView1.DoubleClick += new System.EventHandler(this.dataGridView1_DoubleClick);
			this.dataGridView1.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dataGridView1_CellValidating);
			this.dataGridView1.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridView1_DataError);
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
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.groupBox1.Controls.Add(this.btnCreateCSV);
			this.groupBox1.Controls.Add(this.btnUpdateRecords);
			this.groupBox1.Controls.Add(this.btnDeleteRecord);
			this.groupBox1.Location = new System.Drawing.Point(12, 270);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(582, 64);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Database Controls";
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
			// btnUpdateRecords
			// 
			this.btnUpdateRecords.Location = new System.Drawing.Point(6, 19);
			this.btnUpdateRecords.Name = "btnUpdateRecords";
			this.btnUpdateRecords.Size = new System.Drawing.Size(85, 32);
			this.btnUpdateRecords.TabIndex = 2;
			this.btnUpdateRecords.Text = "Update";
			this.btnUpdateRecords.UseVisualStyleBackColor = true;
			this.btnUpdateRecords.Click += new System.EventHandler(this.btnUpdateRecords_Click);
			// 
			// openFileDialog
			// 
			this.openFileDialog.Filter = "Aquaflex Database | *.AQD";
			this.openFileDialog.Title = "Aquaflex Database Location";
			// 
			// frmNetworkDatabaseView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(606, 350);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.dataGridView1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmNetworkDatabaseView";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Network Database View";
			this.Shown += new System.EventHandler(this.DataForm_Shown);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DataForm_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

        #region Private Member Variables

        private System.ComponentModel.IContainer components;

        private DataGridView dataGridView1;
        private Button btnDeleteRecord;
        private GroupBox groupBox1;
        private Button btnUpdateRecords;
        private Button btnCreateCSV;
        private OpenFileDialog openFileDialog;

		#endregion
	}
}
