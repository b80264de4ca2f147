using System;
using System.Windows.Forms;
using ElriFen.OutlookIntegration.BL;
using ElriFen.OutlookIntegration.Model;

namespace ElriFen.OutlookIntegration.UI
{
    /// <summary>
    /// Lists the items of the last run that failed or were cancelled, with the reason and the
    /// message. "Upload again" hands those items to the next run of the same UploadLogic.
    /// </summary>
    public partial class UploadResultForm : Form
    {
        private UploadLogic uploader;

        public UploadResultForm()
        {
            InitializeComponent();
        }

        public UploadResultForm(UploadLogic uploader)
        {
            this.uploader = uploader;
            InitializeComponent();
        }

        private void UploadResultForm_Load(object sender, EventArgs e)
        {
            foreach (UploadResult result in uploader.UploadResults)
            {
                if (!result.Success)
                {
                    ListViewItem row = new ListViewItem(new string[] { result.ItemName, result.FailedReason.ToString(), result.ErrorMessage });
                    row.ToolTipText = result.ErrorDetail;
                    listViewResults.Items.Add(row);
                }
            }
        }

        private void btnUploadAgain_Click(object sender, EventArgs e)
        {
            uploader.PrepareUploadAgain();
            this.DialogResult = DialogResult.OK;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            uploader.UploadAgain = false;
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
