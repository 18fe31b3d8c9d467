using System;
using System.IO;
using System.Windows.Forms;
using CyveVo.BaseStation;
using CyveVo.Library;
using CyveVo.Library.SystemEnviromentManager;


namespace CyveVo
{
    /// <summary>
    /// Stateless helpers for validation, network settings lookup and CSV export. Methods hold no
    /// fields, so a default instance is enough.
    /// </summary>
    public struct QuickUtilities
    {
        public string EmptyString(string v)
        {
            if (v == null)
            {
                v = "";
            }
            return v;
        }

        /// <summary>
        /// First octet must be 1-255, so addresses starting with 0 fail; later octets allow 0-255
        /// with no leading zeros. A null ip throws on the Length check rather than returning false.
        /// </summary>
        public bool IsValidIPAddress(string ip)
        {
            string msk =
                @"^([1-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])(\.([0-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])){3}$";
            System.Text.RegularExpressions.Regex rx = new System.Text.RegularExpressions.Regex(msk);
            bool val = false;
            if (ip.Length > 0)
            {
                val = rx.IsMatch(ip);
            }
            return val;
        }

        public bool IsValidPortNumber(int port)
        {
            bool val = false;
            // Accepts 1-65535; 0 is rejected.
            if (port > 0 && port < 65536)
            {
                val = true;
            }
            return val;
        }

        public bool IsValidAquaflexDatabase(string path)
        {
            bool valid = false;
            FileInfo fi = new FileInfo(path);
            if (fi.Exists == true)
            {
                valid = true;
            }
            return valid;
        }

        /// <summary>
        /// Short-circuits: the port is not checked once the address fails.
        /// </summary>
        public bool ValidateNetworkSettings(NetworkSettings ns)
        {
            bool valid = true;
            valid = valid && IsValidIPAddress(ns.IPAddress);
            valid = valid && IsValidPortNumber(ns.PortNumber);
            return valid;
        }

        /// <summary>
        /// Looks up settings for the network code stored in the registry. If that code is not an
        /// integer, returns a default NetworkSettings with Set left unset so callers can tell
        /// nothing was loaded.
        /// </summary>
        public NetworkSettings GetCurrentNetworkSettings()
        {
            RegistryManager rm = new RegistryManager();
            DatabaseControl db = new DatabaseControl();
            NetworkSettings ns = new NetworkSettings();
            int nc = 0;
            bool parsed = int.TryParse(rm.NetworkCode, out nc);
            if (parsed == true)
            {
                ns = db.Read_NetworkSettings(nc);
                ns.Set = true;
                return ns;
            }
            return ns;
        }

        public NetworkSettings GetNetworkSettings(int network_code)
        {
            RegistryManager rm = new RegistryManager();
            DatabaseControl db = new DatabaseControl();
            return db.Read_NetworkSettings(network_code);
        }

        #region "CSV_DataGridView"

        public void DataGrid_2_CSV(ref DataGridView dataGridView1, string title)
        {
            string csvStr = Format_For_CSV(dataGridView1);
            SaveStringToCSVFile(title, csvStr);
        }

        /// <summary>
        /// Header line then one line per grid row. Values are joined by commas without quoting, so
        /// a cell containing a comma or newline shifts the columns in the file.
        /// </summary>
        private string Format_For_CSV(DataGridView dataGridView1)
        {
            string csvData = "";
            string datarows = "";

            foreach (DataGridViewColumn dataGridViewColumn1 in dataGridView1.Columns)
            {
                if (dataGridViewColumn1.HeaderText != null)
                {
                    csvData += dataGridViewColumn1.HeaderText + ",";
                }
                else
                {
                    csvData += ",";
                }
            }
            // Trailing empty headings are trimmed here; each row below drops only its last comma,
            // so rows ending in empty cells keep those columns, e.g. "a,,," becomes "a,,".
            csvData = csvData.TrimEnd(',') + Environment.NewLine;

            foreach (DataGridViewRow dataGridViewRow1 in dataGridView1.Rows)
            {
                string dr = string.Empty;
                foreach (DataGridViewCell dataGridViewCell in dataGridViewRow1.Cells)
                {
                    if (dataGridViewCell.Value != null)
                    {
                        dr += dataGridViewCell.Value.ToString() + ",";
                    }
                    else
                    {
                        dr += ",";
                    }
                }
                dr = dr.Remove(dr.Length - 1) + Environment.NewLine;

                datarows += dr;
            }
            return csvData + datarows;
        }

        /// <summary>
        /// Formats the given rows of a &quot;datagridview&quot; to be exported to a csv file.
        /// Only rows with a station number above 0 are written.
        /// </summary>
        /// <param name="colCollect">Collection of columns to use for output</param>
        /// <param name="dataCollect">Array of all rows/columns</param>
        /// <returns>A csv formatted string with station data</returns>
        private string Format_For_CSV(DataGridViewColumnCollection colCollect, DataGridViewRow[] dataCollect)
        {
            string csvData = "";
            string datarows = "";

            //write the column names (datagridview Headings) first
            foreach (DataGridViewColumn c in colCollect)
            {
                if (c.HeaderText != null)
                {
                    csvData += c.HeaderText + ",";
                }
                else
                {
                    csvData += ",";
                }
            }
            //trim off trailing commas and move to the next line
            csvData = csvData.TrimEnd(',') + Environment.NewLine;

            //now check the data, and replace any nulls with "" and add all to a long delimited string
            int lineIndex = colCollect["Station number"].Index;
            foreach (DataGridViewRow d in dataCollect)
            {
                string lines = string.Empty;
                // The cast requires the Station number cell to hold a boxed Int16; another type or
                // a null value throws. Rows with 0 or negative numbers are skipped here as well as
                // in the exclusion step.
                if ((Int16)d.Cells["Station number"].Value > 0)
                {
                    foreach (DataGridViewCell cell in d.Cells)
                    {
                        if (cell.Value != null)
                        {
                            lines += cell.Value.ToString() + ",";
                        }
                        else
                        {
                            lines += ",";
                        }
                    }
                    lines = lines.Remove(lines.Length - 1) + Environment.NewLine;
                    datarows += lines;
                }
            }
            //return concatenated string to SaveStringtoCSVFile
            return csvData + datarows;

        }

        /// <summary>
        /// Formats a &quot;String&quot; to be exported to a csv file.
        /// </summary>
        /// <param name="data"></param>
        /// <returns>A csv formatted string with Base Station data</returns>
        private string Format_For_CSV(System.Collections.Specialized.StringCollection data)
        {
            string csvData = "";

            foreach (string x in data)
            {
                if (x != null)
                {
                    csvData += x + ",";
                }
                else
                {
                    csvData += ",";
                }
            }
            //trim off the trailing comma
            csvData = csvData.Remove(csvData.Length - 1);
            //return string
            return csvData;

        }

        /// <summary>
        /// Writes the Stations database file (CSV). Pulls data from the base station
        /// and the settings of the manager itself into the first lines:
        /// 1.  This CSV file's namespace
        /// 2.  Title Labels for section 1
        /// 3.  manager version, database name, COM port, download interval and the base station data
        /// and then writes the station rows of the grid.
        /// If for any reason, it cannot talk to base station, all base station specific data will
        /// be blank, simply commas and no other data
        /// </summary>
        /// <param name="dataGridView1">Inherrited</param>
        public void StationData_2_CSV(ref DataGridView dataGridView1)
        {
            string dataBlock = string.Empty; //string that will eventually be written to a file
            DataGridViewRow[] dataRows = new DataGridViewRow[dataGridView1.Rows.Count];
            dataGridView1.Rows.CopyTo(dataRows, 0);
            BaseStationWorker bw = new BaseStationWorker();
            bw.NetworkSetting = GetCurrentNetworkSettings();
            //get info from base station and store
            bool attempt = false;
            try
            {
                attempt = bw.GetBaseStationInfo();
            }
            catch (Exception ei)
            {
                MessageBox.Show("No connection to the Base Station.\r\n The .csv file will not contain any information relating to the base station." + Environment.NewLine + ei.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            System.Collections.Specialized.StringCollection bsi = null; //sting colletion of returned dataBlock from base station
            if (attempt == true)
            {
                bsi = bw.BaseStationInfo;
                // The list reads version, network ID, radio ID. Item 0 (the version) is moved behind
                // the network ID so the base values line up with the Network ID, Base version, Base
                // Radio ID headings: the insert comes before the removal, so the version ends at
                // index 1 and the radio ID stays at index 2.
                bsi.Insert(2, bsi[0]); //move base station version as second parameter, keeps the radio id third
                bsi.RemoveAt(0);
            }
            bw.Dispose();

            // The first line identifies the file type to the importer, so it must stay first and
            // unchanged. It ends with "\n" while other lines use Environment.NewLine.
            dataBlock = "Type, 6\n"; //line0 , namepsace for csv file (lets the Stations Database routine know its processing the correct file)
            dataBlock += "Cyvevo Manager version,Database name,COM Port,Download Interval,Network ID,Base version,Base Radio ID" + Environment.NewLine; //line1 , titles of the columns
            RegistryManager regMan = new RegistryManager();
            dataBlock += Application.ProductVersion.Substring(0, 4) + ","; //line2 , manager version
            dataBlock += regMan.AquaflexDatabase + ","; //line2 , database name
            if (regMan.ComType.Contains("COM"))
            {
                // Strips the leading "COM" so only the port number is written, e.g. "COM3" becomes
                // "3".
                dataBlock += regMan.ComType.Remove(0, 3) + ",";
            }
            else
            {
                dataBlock += regMan.ComType + ",";
            }
            int downloadInterval = 0; //temp holder for the download interval
            bool parse = Int32.TryParse(regMan.DownloadInterval, out downloadInterval);
            if (parse == true)
            {
                // The registry holds minutes; the database expects seconds, e.g. 5 becomes 300.
                downloadInterval = (downloadInterval * 60); //convert from minutes to seconds for the database
                dataBlock += downloadInterval.ToString() + ","; //line2, download interval in seconds but displayed in minutes
            }
            else
            {
                dataBlock += "error,";
            }
            if (attempt == true)
            {
                dataBlock += Format_For_CSV(bsi) + Environment.NewLine; //line2, network ID, base firm wate ver, bk name
            }
            else
            {
                // With no base station reply these columns are left blank so the row keeps its
                // column count.
                dataBlock += ",,"  + Environment.NewLine; //line2, network ID, base firm wate ver, bk name
            }

            //Write the Station entries
            string excluded = RemoveStationZeroandDownloadUntickedFromCSVMessage(dataGridView1, ref dataRows);
            if (excluded != null)
            {
                string message = "The below stations have a 0 station number or are not ticked as Download and will not be exported to the CSV file:" +
                    Environment.NewLine + Environment.NewLine + excluded;
                DialogResult result = System.Windows.Forms.MessageBox.Show(message, "Error writing CSV", MessageBoxButtons.OKCancel);
                if (result == DialogResult.Cancel)
                {
                    // Cancelling discards the whole export; nothing is written.
                    return;
                }
            }

            dataBlock += Format_For_CSV(dataGridView1.Columns, dataRows); //line3 ++ , the stuff from the datagridview


            SaveStringToCSVFile("Station Database", dataBlock);
        }

        /// <summary>
        /// Returns the names of rows with a station number below 1 or an unticked Download box, one
        /// per line, or null when none are excluded, and sets data to the remaining rows. Casts
        /// require Int16 and Boolean cell values, and Station Name must be non-null for excluded
        /// rows.
        /// </summary>
        private string RemoveStationZeroandDownloadUntickedFromCSVMessage(DataGridView dgv, ref DataGridViewRow[] data)
        {
            int dataIndex = dgv.Columns["Station number"].Index;
            string excluded = null;
            System.Collections.Generic.List<DataGridViewRow> newList = new System.Collections.Generic.List<DataGridViewRow>();
            System.Collections.Generic.List<DataGridViewRow> listForExclusion = new System.Collections.Generic.List<DataGridViewRow>();
            // A separate list is walked so rows can be removed from newList without changing the
            // collection being enumerated.
            foreach (DataGridViewRow row in dgv.Rows)
            {
                newList.Add(row);
                listForExclusion.Add(row);
            }
            foreach (DataGridViewRow e in listForExclusion)
            {
                if ((Int16)e.Cells["Station number"].Value < 1 || (Boolean)e.Cells["Download"].Value == false)
                {
                    excluded += e.Cells["Station Name"].Value.ToString() + Environment.NewLine;
                    newList.Remove(e);
                }
            }
            data = newList.ToArray();
            return excluded;
        }

        /// <summary>
        /// The file is written only if the user picks a name; cancelling leaves FileName empty and
        /// nothing is saved. An existing file is overwritten.
        /// </summary>
        private static void SaveStringToCSVFile(string title, string stringBlock)
        {
            SaveFileDialog sFD = new SaveFileDialog();
            sFD.Title = title;
            sFD.InitialDirectory = @"C:\";
            sFD.Filter = ("Comma Delimited |*.csv");

            sFD.ShowDialog();
            if (sFD.FileName.Length > 0)
            {
                using (StreamWriter sw = new StreamWriter(sFD.FileName, false))
                {
                    sw.Write(stringBlock);
                }
            }
            sFD.Dispose();
        }

        #endregion
    }
}
