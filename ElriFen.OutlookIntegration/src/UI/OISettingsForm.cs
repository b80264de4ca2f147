using System;
using System.Windows.Forms;
using ElriFen.OutlookIntegration.Model;
using ElriFen.OutlookIntegration.BL;

namespace ElriFen.OutlookIntegration.UI
{
    /// <summary>
    /// Main windows form for setting the outlook integration settings
    /// </summary>
    public partial class OISettingsForm : Form
    {
        private ConfigurationLogic configuaionLogic;

        private OutlookIntegrationSettings oiSettings;

        /// <summary>
        /// Initializes a new instance of the <see cref="OISettingsForm"/> class.
        /// </summary>
        public OISettingsForm()
        {
            InitializeComponent();
            // Any change in either control enables Apply; the button is disabled again only after
            // a successful save.
            connectionsManagementControl1.OnSettingChanged +=
                new SettingChangeHandler(EnableApply);
            mappingFolderManagementControl1.OnSettingChanged +=
                new SettingChangeHandler(EnableApply);
        }

        /// <summary>
        /// Handles the Load event of the OISettingsForm control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OISettingsForm_Load(object sender, System.EventArgs e)
        {
            configuaionLogic = new ConfigurationLogic();
            oiSettings = configuaionLogic.LoadSettings();

            // With no saved settings the user must add a first connection; cancelling it closes
            // the form before any control gets settings.
            if (oiSettings == null)
            {
                if (InitializeCurrentSettings() == false)
                {
                    Close();
                    return;
                }
            }

            // The controls must get oiSettings before the form is shown, because the designer
            // leaves their OiSettings null.
            ApplySettings();
            ApplyCaptionText();
            OfficeIntegration.GetAddIn().UIComponentManager.JustifyFormLocation(this);
        }

        /// <summary>
        /// Applies the caption text.
        /// </summary>
        void ApplyCaptionText()
        {
            btnApply.Text = StringResources.StringResource079();
            btnCancel.Text = StringResources.StringResource080();
            btnOK.Text = StringResources.StringResource085();
        }

        /// <summary>
        /// Initializes the current settings.
        /// </summary>
        /// <returns></returns>
        bool InitializeCurrentSettings()
        {
            oiSettings = new OutlookIntegrationSettings();
            return connectionsManagementControl1.AddSiteConnection(oiSettings);
        }

        /// <summary>
        /// Refreshes all.
        /// </summary>
        void RefreshAll()
        {
            LabelRefresh();
            RefreshSettings();
        }

        /// <summary>
        /// Refreshes the settings.
        /// </summary>
        void RefreshSettings()
        {
            connectionsManagementControl1.RefreshConnectionsList();
            mappingFolderManagementControl1.RefreshMappingFolders();
        }

        /// <summary>
        /// Applies the settings.
        /// </summary>
        void ApplySettings()
        {
            connectionsManagementControl1.OiSettings = oiSettings;
            connectionsManagementControl1.RefreshConnectionsList();
            // The mapping folder list is not refreshed here; RefreshAll refreshes it when the tab
            // changes or after Apply.
            mappingFolderManagementControl1.OiSettings = oiSettings;
        }

        /// <summary>
        /// Labels the refresh.
        /// </summary>
        void LabelRefresh()
        {
            // A tab other than these two leaves the labels unchanged.
            if (tabControl1.SelectedTab == tabPageConnections)
            {
                lblBreadcrumb.Text = LabelResources.LabelText056();
                lblDescription.Text = LabelResources.LabelText055();
            }
            else if (tabControl1.SelectedTab == tabPageMapping)
            {
                lblBreadcrumb.Text = LabelResources.LabelText058();
                lblDescription.Text = LabelResources.LabelText057();
            }
        }

        /// <summary>
        /// Tabs the control1 selected index changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshAll();
        }

        /// <summary>
        /// Btns the ok_ click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            if (SaveOrUpdateOISetting() == true)
            {
                this.DialogResult = DialogResult.OK;
                Close();
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Btns the apply_ click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnApply_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            if (SaveOrUpdateOISetting() == true)
            {
                RefreshAll();                
                btnApply.Enabled = false;
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Mapping folders are validated before saving. Shared settings are reloaded and the UI
        /// refreshed only after a save that succeeded, so a failed save leaves the running add-in
        /// on its old settings.
        /// </summary>
        private bool SaveOrUpdateOISetting()
        {
            OIFolderManager folderManager = OfficeIntegration.GetAddIn().UIComponentManager.FolderComponent;
            bool succeed = folderManager.ValidateMappingFolders(oiSettings);
            if (succeed)
            {
                try
                {
                    configuaionLogic.SaveOrUpdateSettings(oiSettings);
                }
                catch (Exception ex)
                {
                    // A save exception is shown to the user and counts as a failure, so OK keeps
                    // the form open and Apply stays enabled.
                    MessageBox.Show(ex.Message, LabelResources.LabelText010(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    succeed = false;
                }
            }
            else
            {
                MessageBox.Show(LabelResources.LabelText009(), LabelResources.LabelText010(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (succeed)
            {
                ClientContext.Current.ReloadOISettings();
                OfficeIntegration.GetAddIn().UIComponentManager.RefreshUI();
            }
            return succeed;
        }

        /// <summary>
        /// Btns the cancel_ click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        void EnableApply()
        {
            btnApply.Enabled = true;
        }
    }
}
