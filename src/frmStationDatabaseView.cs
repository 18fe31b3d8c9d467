using System;
using System.Data;
using System.Windows.Forms;
using System.Data.OleDb;
using CyveVo.Library;

namespace CyveVo
{
	//--------------------------------------------------------------------------
	/// <summary>
	/// Form for viewing the station database
	/// Displays a dataGrid view with the station details: edits are saved, a station deleted,
	/// a CSV file written and one station downloaded now by the owner
	/// </summary>
	public partial class frmStationDatabaseView : Form
	{
		//Member variables
		private frmMain _owner;
		private string _station_db_con;
		private System.Collections.ArrayList _rowChangedList = new System.Collections.ArrayList();
		private string _JET_OLEDB_CONNECTION = "Provider=Microsoft.Jet.OLEDB.4.0; data source=";

		//--------------------------------------------------------------------------
		/// <summary>
		/// Class constructor, the owner runs the download now
		/// </summary>
		public frmStationDatabaseView(frmMain owner)
		{
			//Required by the windows form designer
			InitializeComponent();

			_owner = owner;

			//build the database connection
			_station_db_con = _JET_OLEDB_CONNECTION + new Library.SystemEnviromentManager.RegistryManager().StationDatabase;
		}
		//--------------------------------------------------------------------------
		/// <summary>
		/// Loads the station database into the Data Grid and reports duplicate station numbers
		/// </summary>
		private void DisplayStationDatabase()
		{
			//The columns the station CSV file reads and the fields the GUI update writes
			string display_query = "SELECT StationNumber AS [Station number], Download, StationName AS [Station Name], RadioID AS [Radio ID], " +
				"NetworkName AS [Network Name], NetworkCode AS [Network Code], LastRecordTime AS [Last Record Time], FrostMonitor AS [Frost Monitor], " +
				"Comments, GroupSel AS [Group], AnalogZero AS [Analog Zero], AnalogSlope AS [Analog Max], WellSensorDepth AS [Well Sensor Depth], " +
				"P1MaxFlowRate AS [P1 Max Flow Rate], P2MaxFlowRate AS [P2 Max Flow Rate], RadioFirmwareVersion AS [Radio Firmware Version], " +
				"DownloadInterval AS [Download Interval], Aqua1Max AS [Aqua1 Max], Aqua1Min AS [Aqua1 Min], Aqua2Max AS [Aqua2 Max], Aqua2Min AS [Aqua2 Min], " +
				"AlarmEmail AS [Alarm Email], AlarmPhone AS [Alarm Phone], WellDepthMax AS [Well Depth Max], AnalogMaxValue AS [Analog Max Value], " +
				"AnalogMinValue AS [Analog Min Value], HydrologgerMax AS [Hydrologger Max], HydrologgerMin AS [Hydrologger Min], " +
				"LoggingInterval AS [Logging Interval], Id FROM tblASHUnits ORDER BY StationNumber";

			OleDbConnection sql_connect = new OleDbConnection(_station_db_con);
			OleDbDataAdapter dAdapter = new OleDbDataAdapter();
			dAdapter.SelectCommand = new OleDbCommand(display_query, sql_connect);

			try
			{
				sql_connect.Open();
				DataTable table1 = new DataTable();
				dAdapter.Fill(table1);

				//tell the data grid control what to display
				dataGridView1.DataSource = table1;
				dataGridView1.Columns["Station number"].ReadOnly = true;
				dataGridView1.Columns["Id"].ReadOnly = true;

				//Several stations awaiting provisioning share the number 0, so 0 is not reported
				string duplicates = "";
				foreach (string[] item in new DatabaseControl().Read_DuplicateStationNumbers())
				{
					if (item[1] != "0")
					{
						duplicates += "Station number " + item[1] + " is used by " + item[0] + " stations" + Environment.NewLine;
					}
				}
				if (duplicates.Length > 0)
				{
					MessageBox.Show(duplicates, "Duplicate Station Numbers", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("There is a problem with viewing the Station database.\r\nPlease check you have the latest database version" + Environment.NewLine + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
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
		#region Form Events

		private void DataForm_Shown(object sender, System.EventArgs e)
		{
			//Display the database
			DisplayStationDatabase();
			this.Refresh();
		}

		//-------------------------------------------------------------
		private void btnDeleteRecord_Click(object sender, System.EventArgs e)
		{
			//Get the current DataGridView row
			DataGridViewRow workingRow = dataGridView1.CurrentRow;

			if (workingRow == null)
			{
				MessageBox.Show("No more records to delete!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			//Ask the user if they really want to delete a record
			if (MessageBox.Show("Are you sure you want to delete Station - " + workingRow.Cells["Station Name"].Value.ToString(), "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
			{
				return;
			}

			string errorMessage = "";
			try
			{
				string id = workingRow.Cells["Id"].Value.ToString();
				//Attempt to delete the row
				if (new DatabaseControl().Delete_StationDatabaseRow("Id = " + Convert.ToInt32(id)) > 0)
				{
					_rowChangedList.Remove(id);
					DisplayStationDatabase();
				}
				else
				{
					errorMessage = "Unable to delete the selected row!\r\nPlease check the integrity of the Station Database";
				}
			}
			catch (Exception ex)
			{
				errorMessage = "Unable to delete the selected row due to a Station Database error\r\n" + ex.Message;
			}

			//Raise the error message if there is one.
			if (errorMessage.Length > 0)
			{
				MessageBox.Show(errorMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		private void btnUpdateRecords_Click(object sender, System.EventArgs e)
		{
			//The confirmation message listing the stations that have been updated
			string updateMessage = "Are you sure you want to update the following Station details?\r\n";
			string errorMessage = "";

			if (_rowChangedList.Count == 0)
			{
				return;
			}

			foreach (DataGridViewRow item in dataGridView1.Rows)
			{
				if (_rowChangedList.Contains(item.Cells["Id"].Value.ToString()))
				{
					updateMessage += "Station Number - " + item.Cells["Station number"].Value.ToString() + ", Name - " + item.Cells["Station Name"].Value.ToString() + Environment.NewLine;
				}
			}

			//Ask the user if they are really sure
			if (MessageBox.Show(updateMessage, "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
			{
				return;
			}

			DatabaseControl dc = new DatabaseControl();
			foreach (DataGridViewRow item in dataGridView1.Rows)
			{
				string id = item.Cells["Id"].Value.ToString();
				if (_rowChangedList.Contains(id))
				{
					try
					{
						object lastTime = item.Cells["Last Record Time"].Value;
						object netCode = item.Cells["Network Code"].Value;

						//Update the database, an empty time or network code is written as null
						int recUpdate = dc.Update_StationDatabaseRow(item.Cells["Station Name"].Value.ToString(),
							lastTime == DBNull.Value ? new DateTime() : Convert.ToDateTime(lastTime),
							item.Cells["Comments"].Value.ToString(), id,
							true.Equals(item.Cells["Frost Monitor"].Value),
							item.Cells["Network Name"].Value.ToString(),
							ToFloat(item.Cells["Analog Zero"].Value), ToFloat(item.Cells["Analog Max"].Value),
							true.Equals(item.Cells["Download"].Value),
							ToFloat(item.Cells["Well Sensor Depth"].Value),
							item.Cells["P1 Max Flow Rate"].Value.ToString(),
							item.Cells["P2 Max Flow Rate"].Value.ToString(),
							item.Cells["Group"].Value.ToString(),
							item.Cells["Radio Firmware Version"].Value.ToString(),
							item.Cells["Download Interval"].Value.ToString(),
							item.Cells["Aqua1 Max"].Value.ToString(),
							item.Cells["Aqua1 Min"].Value.ToString(),
							item.Cells["Aqua2 Max"].Value.ToString(),
							item.Cells["Aqua2 Min"].Value.ToString(),
							item.Cells["Alarm Email"].Value.ToString(),
							item.Cells["Alarm Phone"].Value.ToString(),
							item.Cells["Well Depth Max"].Value.ToString(),
							item.Cells["Analog Max Value"].Value.ToString(),
							item.Cells["Analog Min Value"].Value.ToString(),
							item.Cells["Hydrologger Max"].Value.ToString(),
							item.Cells["Hydrologger Min"].Value.ToString(),
							item.Cells["Logging Interval"].Value.ToString(),
							netCode == DBNull.Value ? -1 : Convert.ToInt32(netCode),
							item.Cells["Radio ID"].Value.ToString());

						if (recUpdate < 1)
						{
							errorMessage += "Station Number - " + item.Cells["Station number"].Value.ToString() + Environment.NewLine;
						}
						else
						{
							//Update the changed rows array
							_rowChangedList.Remove(id);
						}
					}
					catch (Exception ex)
					{
						errorMessage += "Error updating station - " + item.Cells["Station Name"].Value.ToString() + Environment.NewLine + ex.Message + Environment.NewLine;
					}
				}
			}

			//Inform user of any problems updating the database
			if (errorMessage.Length > 0)
			{
				MessageBox.Show(errorMessage + Environment.NewLine + "Please check the integrity of the Station Database", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// The analog and well depth columns are text and may be empty, which is written as 0
		/// </summary>
		private static float ToFloat(object value)
		{
			string text = value.ToString();
			return text.Length == 0 ? 0 : Convert.ToSingle(text);
		}

		private void btnCreateCSV_Click(object sender, EventArgs e)
		{
			QuickUtilities qu = new QuickUtilities();

			try
			{
				qu.StationData_2_CSV(ref dataGridView1);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Problem writing the CSV file to the PC\r\n\r\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void btnDownloadNow_Click(object sender, EventArgs e)
		{
			DataGridViewRow workingRow = dataGridView1.CurrentRow;

			if (workingRow == null)
			{
				return;
			}

			if (!true.Equals(workingRow.Cells["Download"].Value))
			{
				MessageBox.Show(Messages.MANUAL_DOWNLOAD_STATION_NOT_TICKED, "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			//The owner downloads this station alone
			_owner._stationNumberOnlyOne = Convert.ToInt32(workingRow.Cells["Station number"].Value);
			_owner.downloadNow();
		}

		#region DataGridView Events
		private void dataGridView1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			//Get the changed rows uid and add it to an ArrayList
			string station_id = dataGridView1.Rows[e.RowIndex].Cells["Id"].Value.ToString();

			if (!_rowChangedList.Contains(station_id))
			{
				_rowChangedList.Add(station_id);
			}
		}
		#endregion

		#endregion
	}
}
