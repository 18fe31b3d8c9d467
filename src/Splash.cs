using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyveVo
{
    /// <summary>
    /// Result of the start-up run: success is false when Install.StartUp threw, and version is the
    /// base station version it read ("" when none answered).
    /// </summary>
    public class splashArgs : EventArgs
    {
        public bool success;
        public string version = "";
    }

    /// <summary>
    /// Runs Install.StartUp on a worker thread while showing its progress, then raises Complete
    /// and closes.
    /// </summary>
    public partial class Splash : Form
    {
        public event EventHandler Complete;

        private Install _install = new Install();

        public Splash()
        {
            InitializeComponent();
            _install.Updated += new ProcessingStatus(Install_Updated);
        }

        private void Splash_Shown(object sender, EventArgs e)
        {
            startUpWorker.RunWorkerAsync();
        }

        private void startUpWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            _install.StartUp();
        }

        // Raised on the worker thread; ReportProgress hands it to the UI thread.
        private void Install_Updated(int complete, string message)
        {
            startUpWorker.ReportProgress(complete, message);
        }

        private void startUpWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar.Value = e.ProgressPercentage;
            txtStatus.AppendText((string)e.UserState);
        }

        private void startUpWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            splashArgs args = new splashArgs();
            args.success = (e.Error == null);
            args.version = _install.version;

            if (e.Error != null)
                Console.WriteLine(e.Error.Message);

            if (Complete != null)
                Complete(this, args);

            Close();
        }
    }
}
