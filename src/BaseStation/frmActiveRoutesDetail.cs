using System;
using System.Collections;
using System.Windows.Forms;

namespace CyveVo.BaseStation
{
    /// <summary>
    /// Lists the base station's primary and secondary routes and removes a selected one
    /// </summary>
    public partial class frmActiveRoutesDetail : Form
    {
        private bool _isTCP_IPMode;
        private NetworkSettings _networkSettings;

        public frmActiveRoutesDetail(bool isTCP_IPMode, NetworkSettings ns)
        {
            InitializeComponent();
            _isTCP_IPMode = isTCP_IPMode;
            _networkSettings = ns;
        }

        /// <summary>
        /// Fill the list; each route is a string[]: route number, destination radio ID, three
        /// fields, node count, hops
        /// </summary>
        public void SetData(ArrayList primary, ArrayList secondary)
        {
            Library.DatabaseControl db = new Library.DatabaseControl();
            AddRoutes("Primary", primary, db);
            AddRoutes("Secondary", secondary, db);
        }

        private void AddRoutes(string type, ArrayList routes, Library.DatabaseControl db)
        {
            foreach (string[] route in routes)
            {
                ListViewItem item = new ListViewItem(new string[] { type, route[0], route[1], db.Read_FieldStationFriendlyName(route[1]),
                    route[2], route[3], route[4], route[5], String.Join(" ", route, 6, route.Length - 6) });
                lvRoutes.Items.Add(item);
            }
        }

        /// <summary>
        /// Remove the selected route from the base station
        /// </summary>
        private void btnRemoveRoute_Click(object sender, EventArgs e)
        {
            if (lvRoutes.SelectedItems.Count == 0)
            {
                return;
            }
            ListViewItem item = lvRoutes.SelectedItems[0];
            try
            {
                using (BaseStationWorker bWorker = new BaseStationWorker())
                {
                    if (_isTCP_IPMode)
                    {
                        bWorker.NetworkSetting = _networkSettings;
                    }
                    bool removed = item.Text == "Primary" ? bWorker.RemoveRoute(item.SubItems[1].Text) : bWorker.RemoveSecondaryRoute(item.SubItems[1].Text);
                    if (!removed)
                    {
                        throw new Exception("Failed to remove route " + item.SubItems[1].Text);
                    }
                    // The base station numbers its routes afresh after a removal, so they are read again
                    lvRoutes.Items.Clear();
                    ArrayList secondary = bWorker.GetSecondaryActiveDetails();
                    try
                    {
                        SetData(bWorker.GetActiveDetails(), secondary);
                    }
                    catch (Exception ex) when (ex.Message == "Station response, but no active details")
                    {
                        SetData(new ArrayList(), secondary);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
