using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using CyveVo.Library.SystemEnviromentManager;

namespace CyveVo
{
    /// <summary>
    /// Shows the debug trace. It is built once with the main form and lives for the program's
    /// life: closing it by the user only hides it.
    /// </summary>
    public partial class frmDebugWindow : Form
    {
        public frmDebugWindow()
        {
            InitializeComponent();
            // Registered here, before frmMain's constructor body looks it up by type name.
            Trace.Listeners.Add(new DebugTraceListener(rtbDebug));
        }

        /// <summary>
        /// Writes the window's text to the day's debug log in the logs folder, e.g.
        /// "2024-7-5 Debug.log". With overwrite false the text is added to the end of that file.
        /// </summary>
        public void SaveToFile(bool overwrite)
        {
            MachineDetails md = new MachineDetails();
            string file = md.LogsDirPath + DateTime.Now.Year + "-" + DateTime.Now.Month + "-" + DateTime.Now.Day + " Debug.log";

            if (overwrite)
                File.WriteAllText(file, rtbDebug.Text);
            else
                File.AppendAllText(file, rtbDebug.Text);
        }

        private void frmDebugWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }
    }
}
