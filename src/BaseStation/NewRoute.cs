using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CyveVo.Library;

namespace CyveVo.BaseStation
{
    /// <summary>
    /// Adds one primary route of up to five radio IDs to the base station
    /// </summary>
    public partial class NewRoute : Form
    {
        private bool _isTCP_IPMode;
        private NetworkSettings _networkSettings;

        public NewRoute(bool isTCP_IPMode, NetworkSettings ns)
        {
            InitializeComponent();
            _isTCP_IPMode = isTCP_IPMode;
            _networkSettings = ns;
        }

        /// <summary>
        /// Check the radio IDs as a route file line is checked and send the route
        /// </summary>
        private void btnAddRoute_Click(object sender, EventArgs e)
        {
            try
            {
                // The filled boxes make one route line: single-space delimited nodes.
                string current = String.Join(" ", new TextBox[] { txtNode1, txtNode2, txtNode3, txtNode4, txtNode5 }
                    .Select(t => t.Text.Trim()).Where(s => s.Length > 0));
                string[] nodes = current.Split(' ');

                foreach (String s in nodes)
                {
                    if (s.Trim().Length != 12)
                    {
                        throw new Exception("Invalid route file format : Max of 12 character per node");
                    }
                    if (!Regex.IsMatch(s.ToLower(), @"\A\b[0-9a-fA-F]+\b\Z"))
                    {
                        throw new Exception("Invalid route file format : Must be Hexadecimal");
                    }
                    if (Regex.Matches(current, s).Count > 1)
                    {
                        throw new Exception("Invalid route file format : Node duplication");
                    }
                }

                using (BaseStationWorker bWorker = new BaseStationWorker())
                {
                    if (_isTCP_IPMode)
                    {
                        bWorker.NetworkSetting = _networkSettings;
                    }
                    if (!bWorker.NewRoute(nodes.Count() + " " + current, false))
                    {
                        throw new Exception("Failed to add the new route");
                    }
                }
                // A new destination gets a default station row, so the field station setup lists it.
                DatabaseControl db = new DatabaseControl();
                if (!db.Read_AllRadioIDs().Contains(nodes[0]))
                {
                    if (_isTCP_IPMode)
                        db.Create_ActiveFieldStationDefault(nodes[0], "", _networkSettings);
                    else
                        db.Create_ActiveFieldStationDefault(nodes[0], "", "", 0);
                }
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
