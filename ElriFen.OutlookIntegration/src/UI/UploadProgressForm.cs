using System;
using System.ComponentModel;
using System.Windows.Forms;
using ElriFen.OutlookIntegration.BL;
using ElriFen.OutlookIntegration.Model;

namespace ElriFen.OutlookIntegration.UI
{
    /// <summary>
    /// Runs the upload of an UploadLogic on a worker thread once shown, shows its progress and
    /// closes when it ends. Pause holds the upload at its next step; Stop, or closing the window,
    /// ends it after the step under way.
    /// </summary>
    public partial class UploadProgressForm : Form
    {
        #region Fields

        private UploadLogic uploader;

        private BackgroundWorker uploadWorker;

        private bool finished;

        private bool stopping;

        #endregion

        #region Constructions

        public UploadProgressForm()
        {
            InitializeComponent();
        }

        public UploadProgressForm(UploadLogic uploader)
        {
            this.uploader = uploader;
            InitializeComponent();
        }

        #endregion

        #region Event handlers

        private void UploadProgressForm_Shown(object sender, EventArgs e)
        {
            uploader.PromptOwner = this;
            uploader.ProgressChanged += uploader_ProgressChanged;
            uploadWorker = new BackgroundWorker();
            uploadWorker.DoWork += uploadWorker_DoWork;
            uploadWorker.RunWorkerCompleted += uploadWorker_RunWorkerCompleted;
            uploadWorker.RunWorkerAsync();
        }

        private void uploadWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            uploader.Upload();
        }

        /// <summary>
        /// Raised on the worker thread; the form shows the state on its own thread.
        /// </summary>
        private void uploader_ProgressChanged(UploadingState state)
        {
            BeginInvoke(new UploadLogic.ReportProgress(ShowProgress), state);
        }

        private void ShowProgress(UploadingState state)
        {
            progressBarUpload.Value = Math.Max(progressBarUpload.Minimum, Math.Min(progressBarUpload.Maximum, state.Progress));
            labelSubject.Text = state.Subject;
            labelMessage.Text = state.UploadingMessage;
            btnStop.Enabled = !state.CannotStop && !stopping;
        }

        private void uploadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            uploader.ProgressChanged -= uploader_ProgressChanged;
            uploader.PromptOwner = null;
            // A pause asked after the last step would otherwise keep the lock for the next run.
            uploader.Resume();
            finished = true;
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            this.Close();
        }

        private void btnPause_Click(object sender, EventArgs e)
        {
            if (uploader.IsPaused)
            {
                uploader.Resume();
                btnPause.Text = "Pause";
            }
            else
            {
                uploader.Pause();
                btnPause.Text = "Resume";
            }
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            stopping = true;
            btnStop.Enabled = false;
            btnPause.Enabled = false;
            labelMessage.Text = "Stopping...";
            uploader.Stop();
        }

        /// <summary>
        /// The window stays open until the upload has ended; closing it earlier stops the upload.
        /// </summary>
        private void UploadProgressForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!finished)
            {
                e.Cancel = true;
                if (!stopping)
                {
                    btnStop_Click(sender, e);
                }
            }
        }

        #endregion
    }
}
