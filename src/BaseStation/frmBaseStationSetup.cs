/*
 * Configuration window for a base station, driven through one long-lived BaseStationWorker that
 * the form creates, subscribes to and disposes. On Shown the worker reads the station's version,
 * network ID and radio ID, and the parsed version decides whether a second network-ID dropdown is
 * shown and sent. The buttons call the worker to change the network ID, list routes, wipe routes,
 * reset the station or restore routes from a text file. Route restore uses its own short-lived
 * worker and checks the whole file before sending any line. Every operation reports through
 * updateProgressBar, which the worker's Updated event also reaches, marshalled onto the UI thread
 * when needed.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;
using CyveVo.Library.SystemEnviromentManager;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;
using System.Media;
using System.Globalization;

namespace CyveVo.BaseStation
{
    /// <summary>
    /// Base station configuration form for setting network IDs, routing, and station maintenance
    /// </summary>
    public partial class frmBaseStationSetup : Form
    {
        #region Variables
        /// <summary>
        /// Shared by every button handler and disposed by the form's Dispose override; its Updated
        /// event is wired in the constructor.
        /// </summary>
        private BaseStationWorker _bs = new BaseStationWorker();
        /// <summary>
        /// The 26 letters offered as network IDs; loaded into both dropdowns on Load.
        /// </summary>
        private string[] _networkIDs = { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };
        private bool _isTCP_IPMode;
        /// <summary>
        /// Read once in the constructor and passed to the worker, the route window and the
        /// new-route dialog.
        /// </summary>
        private NetworkSettings _networkSettings;
        /// <summary>
        /// Stays 0 until PopulateForm parses a version, so the single-ID path is used when the
        /// station info is missing or unparsable.
        /// </summary>
        private int _minorVersion;
        /// <summary>
        /// Values passed to routeRestoreHelper to select which worker call and dialog defaults
        /// apply.
        /// </summary>
        private int SECONDARY_ROUTES_RESTORE = 1;
        private int PRIMARY_ROUTES_RESTORE = 0;
        /// <summary>
        /// Kept so a second click on Show All Routes can tell whether the previous window is still
        /// visible.
        /// </summary>
        private frmActiveRoutesDetail allRoutesWindow;
        #endregion

        #region Public Method

        /// <summary>
        /// Constructor of form
        /// </summary>
        /// <param name="IsTCPIP">Is the form using tcp/ip home base or serial home base mode</param>
        public frmBaseStationSetup(bool IsTCPIP)
        {
            InitializeComponent();

            // Worker progress may come from another thread, so the handler marshals it before
            // touching the bar.
            _bs.Updated += new Progress(_bs_Updated);
            QuickUtilities util = new QuickUtilities();

            // Get current network settings if network is selected
            _networkSettings = util.GetCurrentNetworkSettings();
            // _bs always gets the settings, whatever the mode; the restore worker only gets them
            // in TCP/IP mode.
            _bs.NetworkSetting = this._networkSettings;
            _isTCP_IPMode = IsTCPIP;
        }

        #endregion

        #region Form Event
        #region Load/Unload
        
        /// <summary>
        /// Load event-set the network IDs in the combo box for the network dropdown list
        /// </summary>
        private void frmBaseStationSetup_Load(object sender, System.EventArgs e)
        {
            // Starts in single-ID layout: the first dropdown is widened over the second's slot
            // until the station version is known.
            DisplayMultiNetwork(false);  // use default visibility

            cmbNetworkID.Items.AddRange(this._networkIDs);
            // The empty entry lets the second ID be left blank, which makes the concatenated ID a
            // single letter.
            cmbNetworkID2.Items.Add("");
            cmbNetworkID2.Items.AddRange(this._networkIDs);

            updateProgressBar(10);
        }

        /// <summary>
        /// Populate form with current settings
        /// </summary>
        private void PopulateForm()
        {
            // Reads index 0 as software version, 1 as network ID string and 2 as radio ID, so the
            // collection must hold at least three entries.
            StringCollection baseStationInfo = this._bs.BaseStationInfo;

            if (baseStationInfo[1].Length == 0)
            {
                MessageBox.Show(this, "No Base Station network ID, please assign", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            lblRadioIDValue.Text = baseStationInfo[2];
            lblSoftwareVersionValue.Text = baseStationInfo[0];
            if (baseStationInfo[1].Length > 0)
            {
                // Only the first character goes into the first dropdown; a second character is
                // handled below for newer versions.
                cmbNetworkID.SelectedItem = baseStationInfo[1].Substring(0, 1);
            }

            // Extract the minor version value and decide whether to process the multi-network id.
            double version;
            // InvariantCulture makes "1.26" parse with a dot as decimal separator whatever the
            // PC's regional settings.
            bool isOkay = Double.TryParse(baseStationInfo[0], NumberStyles.Float, CultureInfo.InvariantCulture, out version);
            if (isOkay == true)
            {
                // Obtains decimal digitss only.
                _minorVersion = Convert.ToInt32((version - Math.Truncate(version)) * 100);

                // Only the fractional part counts: "1.26" gives 0.26 * 100, rounded by
                // Convert.ToInt32 to 26, which passes; "1.25" gives 25 and "2.10" gives 10, which
                // do not.
                if (_minorVersion > 25)
                {
                    // Multi-network ID is supported only if the minor version is > 0.25
                    DisplayMultiNetwork(true);

                    if (baseStationInfo[1].Length > 1)
                    {
                        // For a network ID string such as "BD", the second dropdown gets "D".
                        this.cmbNetworkID2.SelectedItem = baseStationInfo[1].Substring(1, 1);
                    }
                    else
                    {
                        // Selects the blank entry added on Load, meaning no second ID.
                        this.cmbNetworkID2.SelectedItem = "";
                    }
                }
            }
        }

        /// <summary>
        /// Display the multi-network id drop down list in combination with the single network id.
        /// </summary>
        /// <param name="show">True displays ID control 1 and 2.  False only displays control 1.</param>
        private void DisplayMultiNetwork(bool show)
        {
            if (show)
            {
                // At 38 pixels the first dropdown ends before the second one, which sits at x =
                // 110 in the panel.
                cmbNetworkID.Width = 38;
                cmbNetworkID2.Visible = show;
            }
            else
            {
                // At 77 pixels the first dropdown spans both slots while the second is hidden.
                cmbNetworkID.Width = 77;
                cmbNetworkID2.Visible = show;
            }
        }

        /// <summary>
        /// Obtain station settings from the base station and refresh the form
        /// </summary>
        private void frmBaseStationSetup_Shown(object sender, System.EventArgs e)
        {
            try
            {
                // Obtain details form Base station
                if (this._bs.GetBaseStationInfo())
                {
                    // Update form
                    PopulateForm();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                updateProgressBar(0);
            }

            updateProgressBar(100);
        }

        #endregion

        #region Background Worker

        private void _bs_Updated(object sender, int value)
        {
            System.Windows.Forms.MethodInvoker invoker = null;

            // Calls raised off the UI thread are queued with BeginInvoke, which returns without
            // waiting for the bar to update.
            if (this.progressBar.InvokeRequired)
            {
                if (invoker == null)
                {
                    invoker = new System.Windows.Forms.MethodInvoker(delegate { updateProgressBar(value); });
                }

                this.BeginInvoke(invoker);
            }
            else
            {
                updateProgressBar(value);
            }
        }

        #endregion
        #endregion

        #region Button Clicks

        /// <summary>
        /// Change network ID
        /// </summary>
        private void btnChangeNetworkID_Click(object sender, EventArgs e)
        {
            updateProgressBar(5);
            try
            {
                this.cmbNetworkID.Refresh();
                // Uses the same version test as PopulateForm, so the second dropdown is only sent
                // when it was shown.
                if (_minorVersion > 25)
                {
                    // Text is concatenated, e.g. "B" + "D" sends "BD"; a blank second dropdown
                    // sends just "B".
                    this._bs.SetNetworkID(this.cmbNetworkID.Text + cmbNetworkID2.Text);
                }
                else
                {
                    this._bs.SetNetworkID(this.cmbNetworkID.Text);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                updateProgressBar(0);
            }
            updateProgressBar(100);
        }

        /// <summary>
        /// Get all routing information, display as a table using the frmRoutingDetail form
        /// </summary>
        private void btnShowAllRoutes_Click(object sender, EventArgs e)
        {
            // Only one routes window at a time: a new one is built only when none exists or the
            // last one was closed or hidden.
            if (this.allRoutesWindow == null || this.allRoutesWindow.Visible == false)
            {
                updateProgressBar(10);
                try
                {
                    // Both primary and secondary lists are fetched; the window opens if either has
                    // entries.
                    ArrayList details = this._bs.GetActiveDetails();
                    ArrayList secondarydetails = this._bs.GetSecondaryActiveDetails();

                    if (details.Count + secondarydetails.Count > 0)
                    {
                        this.allRoutesWindow = new frmActiveRoutesDetail(_isTCP_IPMode, _networkSettings);
                        allRoutesWindow.SetData(details, secondarydetails);
                        updateProgressBar(100);
                        allRoutesWindow.Show();

                    }
                    else
                    {
                        MessageBox.Show(this, "No active routes", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        updateProgressBar(0);
                    }
                }
                catch (Exception ex)
                {
                    // The worker signals an empty route table by throwing; that exact message is
                    // shown as information rather than an error.
                    if (ex.Message == "Station response, but no active details")
                    {
                        MessageBox.Show(this, "No active routes", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        updateProgressBar(0);
                    }
                    else
                    {
                        MessageBox.Show(this, "Cannot get the Active Route details\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        updateProgressBar(0);
                    }
                }
            }
            else
            {
                // The route dialog is already visible
                SystemSounds.Beep.Play();
            }
        }

        /// <summary>
        /// Initialise all routes to factory default
        /// </summary>
        private void btnIntAllRoutes_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult result = MessageBox.Show("Warning: This will remove all routing information and make the network inoperative.\r\n\r\nAre you sure you want to do this Y/N?", "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                // The worker is only called after an explicit Yes.
                if (result == DialogResult.Yes)
                {
                    updateProgressBar(10);
                    this._bs.InitialiseAllRoutes();
                    updateProgressBar(100);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                updateProgressBar(0);
            }
        }

        /// <summary>
        /// Reset the station remotely.
        /// </summary>
        private void btnRestBaseStation_Click(object sender, EventArgs e)
        {

            updateProgressBar(10);
            try
            {
                // A failed reset is retried once; only a second false return raises the error
                // shown below.
                if (!this._bs.ManualResetProcedure())
                {
                    if (!this._bs.ManualResetProcedure())
                    {
                        throw new Exception("Failed to reset base station\r\n");
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                updateProgressBar(0);
            }
            finally
            {
                updateProgressBar(100);
            }
        }

        /// <summary>
        /// Create a new route for the base station
        /// </summary>
        private void btnNewRoute_Click(object sender, EventArgs e)
        {
            // Shown modally and disposed as soon as the dialog closes.
            using (NewRoute newRouteDialog = new NewRoute(this._isTCP_IPMode, this._networkSettings))
            {
                newRouteDialog.ShowDialog(this);
            }
        }

        /// <summary>
        /// Help restore primary and secondary routes from file.
        /// </summary>
        /// <param name="routetype">Value of 0 for primary or 1 for secondary</param>
        private void routeRestoreHelper(int routetype)
        {
            try
            {
                updateProgressBar(0);

                // Any value other than PRIMARY_ROUTES_RESTORE is handled as a secondary restore.
                if (routetype == PRIMARY_ROUTES_RESTORE)
                {
                    this.openFileDialog.Title = "Restore Primary Route";
                    this.openFileDialog.FileName = "primary.sbd";
                }
                else
                {
                    this.openFileDialog.Title = "Restore Secondary Route";
                    this.openFileDialog.FileName = "secondary.sbd";
                }

                RegistryManager regedit = new RegistryManager();

                // The loop leaves pos at the last backslash, so Remove cuts the file name from the
                // station database path, e.g. "C:\Data\station.mdb" becomes "C:\Data"; with no
                // backslash, pos stays 0 and the directory becomes empty.
                int pos = 0;
                String tpath = regedit.StationDatabase;

                for (int i = 0; i < tpath.Length; i++)
                {
                    if (tpath[i] == '\\')
                    {
                        pos = i;
                    }
                }

                tpath = tpath.Remove(pos);

                this.openFileDialog.InitialDirectory = tpath;

                DialogResult res = this.openFileDialog.ShowDialog(this);

                if (res == System.Windows.Forms.DialogResult.OK && this.openFileDialog.FileName.Length != 0)
                {
                    string current;
                    int lineNumber = 0;

                    // The file is read twice: a first pass checks every line, and only if all pass
                    // does the second pass send routes, so a bad line stops the whole restore.
                    using (StreamReader sr = new StreamReader(this.openFileDialog.OpenFile()))
                    {
                        while ((current = sr.ReadLine()) != null)
                        {
                            lineNumber++;
                            // Splitting on one space means double spaces or a blank line yield an
                            // empty token, which then fails the 12-character check.
                            string[] nodes = current.Trim().Split(' ');

                            int count = nodes.Count();

                            // A line may hold 1 to 5 nodes.
                            if (count > 5)
                            {
                                throw new Exception("Invalid route file format : Max of 5 nodes per route and single space delimiter");
                            }

                            foreach (String s in nodes)
                            {
                                // Each node must be exactly 12 characters.
                                if (s.Trim().Length != 12)
                                {
                                    throw new Exception("Invalid route file format : Max of 12 character per node");
                                }

                                // Lower-casing first still matches the character class; the
                                // anchors require the whole token to be hex digits.
                                if (!Regex.IsMatch(s.ToLower(), @"\A\b[0-9a-fA-F]+\b\Z"))
                                {
                                    throw new Exception("Invalid route file format : Must be Hexadecimal");
                                }

                                // The token is pure hex, so it carries no regex special
                                // characters; more than one match means the same node appears
                                // twice in the line.
                                MatchCollection matches = Regex.Matches(current, s);
                                if (matches.Count > 1)
                                {
                                    throw new Exception("Invalid route file format : Node duplication");
                                }
                            }
                        }

                        // lineNumber also serves as the divisor for the progress step in the
                        // second pass.
                        if (lineNumber == 0)
                        {
                            throw new Exception("Invalid route file format : Empty file");
                        }

                        // The reader has been read to the end; its buffer must be discarded as
                        // well as the stream rewound, or the second pass would read nothing.
                        sr.DiscardBufferedData();
                        sr.BaseStream.Position = 0;

                        // A separate worker is used for the upload and disposed when the loop
                        // ends.
                        using (BaseStationWorker bWorker = new BaseStationWorker())
                        {
                            if (this._isTCP_IPMode)
                            {
                                bWorker.NetworkSetting = this._networkSettings;
                            }

                            double value = 0.0;

                            while ((current = sr.ReadLine()) != null)
                            {
                                if (routetype == this.PRIMARY_ROUTES_RESTORE)
                                {
                                    // The node count is prefixed to the trimmed line, e.g.
                                    // "0011223344AA 0011223344BB" is sent as "2 0011223344AA
                                    // 0011223344BB".
                                    bWorker.NewRoute((current.Trim().Split(' ').Count() + " " + current.Trim()), false);
                                }
                                else
                                {
                                    bWorker.NewSecondaryRoute((current.Trim().Split(' ').Count() + " " + current.Trim()), false);
                                }
                                // Each line adds 100/lineNumber; with 3 lines the bar shows 33,
                                // 66, then 100, and any shortfall from rounding is covered by the
                                // 100 set after the loop.
                                value = value + (100.0/ lineNumber);
                                updateProgressBar((int)value);
                            }
                        }
                    }
                }

                updateProgressBar(100);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                updateProgressBar(0);
            }
        }
        #endregion

        #region Utility Method

        /// <summary>
        /// Update the progress bar value from client thread
        /// </summary>
        /// <param name="value">0 to 100</param>
        private void updateProgressBar(int value)
        {
            // Only values above 100 are clamped; callers here pass 0 or more, which keeps the
            // value inside the bar's range.
            if (value > 100)
            {
                value = 100;
            }

            this.progressBar.Value = value;
            // Forces a repaint, since handlers run their worker calls on the UI thread and the bar
            // would not otherwise redraw until they finish.
            this.Refresh();
        }
        
        #endregion

        /// <summary>
        /// Restore Primary Routes from file and reload station
        /// </summary>
        private void btnRestorePrimaryRoutes_Click(object sender, EventArgs e)
        {
            this.routeRestoreHelper(this.PRIMARY_ROUTES_RESTORE);
        }

        /// <summary>
        /// Restore Secondary Routes from file and reload station
        /// </summary>
        private void btnShowSecondaryRoutes_Click_1(object sender, EventArgs e)
        {
            this.routeRestoreHelper(this.SECONDARY_ROUTES_RESTORE);
        }
    }
}
