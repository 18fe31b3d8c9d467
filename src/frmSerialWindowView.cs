using System.Diagnostics;
using System.Windows.Forms;

namespace CyveVo
{
    /// <summary>
    /// Shows the serial communication trace, which SerialTraceListener also writes to the daily
    /// "… Serial.log". It is built with the main form, before any CyveVoPorter looks the listener
    /// up. Closing it by the user only hides it; disposing it closes the listener and its log.
    /// </summary>
    public partial class frmSerialWindowView : Form
    {
        private SerialTraceListener _listener;

        public frmSerialWindowView()
        {
            InitializeComponent();
            _listener = new SerialTraceListener(rtbSerial);
            Trace.Listeners.Add(_listener);
        }

        private void frmSerialWindowView_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }
    }
}
