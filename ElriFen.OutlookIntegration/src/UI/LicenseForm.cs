/*
 * Shows a dialog listing each configured site connection with its license status, and lets the
 * user register or unregister the selected one. On load, a lazily created BackgroundWorker runs a
 * license check for all connections off the UI thread. When it completes, LoadLicense rebuilds the
 * list from ClientContext.Current state and RefreshButtons sets the action buttons. Register and
 * unregister run synchronously on the UI thread, write the new status back through the shared
 * license checker, then reload the list. Button state comes from comparing the selected row's
 * status text with label resources, and error text kept in a status cell's Tag appears as a hover
 * tooltip.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ElriFen.OutlookIntegration.Model;
using ElriFen.OutlookIntegration.BL;

namespace ElriFen.OutlookIntegration.UI
{
    public partial class LicenseForm : Form
    {
        /// <summary>
        /// Non-null only while the details dialog is open; btnDetail_Click creates it, shows it
        /// modally, disposes it and resets the field.
        /// </summary>
        ClientInfoForm cInfoForm;
        /// <summary>
        /// Backing field for ServiceCaller; it stays null until the property is first read.
        /// </summary>
        BackgroundWorker serviceCaller = null;

        /// <summary>
        /// True only right after a tooltip has been shown; the next mouse move resets it, and
        /// hoverItem then stops the same tooltip from being shown again.
        /// </summary>
        bool serverDescriptionHover = false;
        /// <summary>
        /// Row whose tooltip was last shown; it is cleared when the pointer moves over a row
        /// without a Tag or off all rows.
        /// </summary>
        ListViewItem hoverItem = null;
        /// <summary>
        /// Only builds the controls; the license check starts in LicenseForm_Load.
        /// </summary>
        public LicenseForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Creates the worker on first access and wires DoWork and RunWorkerCompleted once, because
        /// later reads return the same instance. Reading it from OnClosing or RefreshButtons also
        /// creates it if it does not exist yet.
        /// </summary>
        public BackgroundWorker ServiceCaller
        {
            get
            {
                if (serviceCaller == null)
                {
                    serviceCaller = new System.ComponentModel.BackgroundWorker();
                    // CancelAsync in OnClosing needs this; without it,
                    // BackgroundWorker.CancelAsync throws InvalidOperationException.
                    serviceCaller.WorkerSupportsCancellation = true;
                    serviceCaller.DoWork += new System.ComponentModel.DoWorkEventHandler(this.DoWork);
                    serviceCaller.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.RunWorkerCompleted);
                }
                return serviceCaller;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread, so it must not touch controls; list updates wait for
        /// RunWorkerCompleted.
        /// </summary>
        private void DoWork(object sender, DoWorkEventArgs e)
        {
            LogonToServer();
        }

        private void LogonToServer()
        {
            // Checks all connections through the shared license checker; LoadLicense later reads
            // the per-connection results back from the same checker.
            ClientContext.Current.LicenseChecker.CheckLicenseForAllConnections();
        }

        /// <summary>
        /// Raised on the UI thread that started the worker, so controls can be updated here.
        /// </summary>
        private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            LoadLicense();
            // Runs after LoadLicense so it sees the new rows; IsBusy is already false at this
            // point, so the loading indicator is hidden.
            RefreshButtons();
        }

        private void LicenseForm_Load(object sender, EventArgs e)
        {
            // Starts the background check; the first read of ServiceCaller creates the worker
            // here.
            ServiceCaller.RunWorkerAsync();
        }

        /// <summary>
        /// Each row shows SiteUrl, keeps its SiteSettings in Tag for register and unregister to
        /// read back, and has a status cell. When settings are missing or there are no connections,
        /// a single placeholder row is added instead.
        /// </summary>
        private void LoadLicense()
        {
            if (ClientContext.Current.OISettings != null)
            {
                // Clearing first keeps repeated calls after register or unregister from
                // duplicating rows; it also drops the current selection.
                lsvLicense.Items.Clear();
                lsvLicense.Columns[0].Text = LabelResources.LabelText011();
                lsvLicense.Columns[1].Text = LabelResources.LabelText022();
                if (ClientContext.Current.OISettings.SiteConnections.Count > 0)
                {
                    ListViewItem item;
                    ListViewItem.ListViewSubItem subItem, tagSubItem;
                    ClientStatus status;
                    string error;
                    foreach (SiteSettings setting in ClientContext.Current.OISettings.SiteConnections)
                    {
                        item = new ListViewItem(setting.SiteUrl);
                        item.Tag = setting;
                        // Needed so the per-cell ForeColor set below takes effect instead of the
                        // row style.
                        item.UseItemStyleForSubItems = false;
                        // A connection without a FarmId is not queried: it shows Error, and
                        // LabelText012 is both its tooltip and its hover text.
                        if (string.IsNullOrEmpty(setting.FarmId))
                        {
                            item.ToolTipText = LabelResources.LabelText012();
                            tagSubItem = new ListViewItem.ListViewSubItem(item, ClientStatus.Error.ToString()); 
                            tagSubItem.Tag = LabelResources.LabelText012();
                            subItem = tagSubItem;
                            subItem.ForeColor = Color.Red;
                        }
                        else
                        {
                            // Registered and Trial show green. Any other status shows red and gets
                            // the server message for that FarmId as both tooltip and hover Tag.
                            status = ClientContext.Current.LicenseChecker.GetConnectionClientStatus(setting);
                            subItem = new ListViewItem.ListViewSubItem(item, status.ToString());
                            if (status == ClientStatus.Registered || status == ClientStatus.Trial)
                                subItem.ForeColor = Color.Green;
                            else
                            {
                                subItem.ForeColor = Color.Red;
                                error = ClientContext.Current.LicenseChecker.GetServerMessage(setting.FarmId);
                                // On this branch Tag becomes an empty string rather than null, so
                                // the hover handler still treats the cell as having text. Green
                                // rows keep a null Tag and show no hover tooltip.
                                item.ToolTipText = string.IsNullOrEmpty(error) ? string.Empty : error;
                                subItem.Tag = string.IsNullOrEmpty(error) ? string.Empty : error;
                            }
                        }
                        // The status cell sits at SubItems[1], the index read by
                        // DisplayRegisteButton, DisplayUnRegisteButton and the hover handler.
                        item.SubItems.Add(subItem);
                        this.lsvLicense.Items.Add(item);
                    }
                }
                else
                    AddNotConfigNewServerItem();
            }
            else
                AddNotConfigNewServerItem();
        }

        /// <summary>
        /// Placeholder row in red with an empty status cell whose Tag stays null, so hovering over
        /// it shows no tooltip.
        /// </summary>
        private void AddNotConfigNewServerItem()
        {
            ListViewItem defaultItem = new ListViewItem(LabelResources.LabelText014());
            defaultItem.UseItemStyleForSubItems = false;
            defaultItem.ForeColor = Color.Red;
            ListViewItem.ListViewSubItem subItem = new ListViewItem.ListViewSubItem(defaultItem, string.Empty);
            defaultItem.SubItems.Add(subItem);
            this.lsvLicense.Items.Add(defaultItem);
        }

        /// <summary>
        /// ShowDialog blocks until the details dialog closes; the dialog is then disposed and the
        /// field reset, so each click opens a fresh dialog filled with the current ClientInfo.
        /// </summary>
        private void btnDetail_Click(object sender, EventArgs e)
        {
            if (cInfoForm == null)
            {
                cInfoForm = new ClientInfoForm();
                cInfoForm.ClientInfo = ClientContext.Current.ClientInfo;
                cInfoForm.ShowDialog();
                cInfoForm.Dispose();
                cInfoForm = null;
            }
            else if (!cInfoForm.ContainsFocus)
                cInfoForm.Activate();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Requests cancellation of a running check before closing; the CancellationPending test
        /// avoids repeated requests. Closing does not wait for DoWork to finish.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (ServiceCaller.IsBusy && !ServiceCaller.CancellationPending)
                ServiceCaller.CancelAsync();

            base.OnClosing(e);
        }

        /// <summary>
        /// Register or Unregister is enabled only when a row is selected, its status text matches
        /// the matching label, and no background check is running. The loading bar shows while a
        /// check runs.
        /// </summary>
        private void RefreshButtons()
        {
            this.btnRegister.Enabled = this.lsvLicense.SelectedItems.Count > 0 && this.DisplayRegisteButton() && !ServiceCaller.IsBusy;
            this.btnUnRegister.Enabled = this.lsvLicense.SelectedItems.Count > 0 && this.DisplayUnRegisteButton() && !ServiceCaller.IsBusy;
            loadingbar.Visible = ServiceCaller.IsBusy;
        }

        /// <summary>
        /// True only for a single selected row whose status cell text equals LabelText024. Status
        /// cells hold ClientStatus.ToString(), so the result depends on that label matching the
        /// enum text.
        /// </summary>
        private bool DisplayRegisteButton()
        {
            if (this.lsvLicense.SelectedItems.Count == 1)
            {
                ListViewItem item = this.lsvLicense.SelectedItems[0];
                return item.SubItems[1].Text == LabelResources.LabelText024();
            }
            else
                return false;
        }
        /// <summary>
        /// Same test as DisplayRegisteButton, comparing the status text with LabelText017 instead.
        /// </summary>
        private bool DisplayUnRegisteButton()
        {
            if (this.lsvLicense.SelectedItems.Count == 1)
            {
                ListViewItem item = this.lsvLicense.SelectedItems[0];
                return item.SubItems[1].Text == LabelResources.LabelText017();
            }
            else
                return false;
        }

        private void lvSites_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshButtons();
        }


        /// <summary>
        /// If the license checker has a managed account for the row's FarmId, registration goes
        /// through that account; otherwise it uses the SiteSettings. NoError and Trial both store a
        /// status and reload, differing only in the stored value. Any other code goes to
        /// ShowRegisterErrorMessage.
        /// </summary>
        private void btnRegister_Click(object sender, EventArgs e)
        {
            if (this.lsvLicense.SelectedItems.Count == 1)
            {
                if (this.DisplayRegisteButton())
                {
                    SiteSettings setting = this.lsvLicense.SelectedItems[0].Tag as SiteSettings;
                    RegistrationLogic logic = new RegistrationLogic();
                    // On success, LoadLicense replaces the rows and clears the selection, so
                    // RefreshButtons leaves both buttons disabled. On error the list is untouched,
                    // and the button is re-enabled for the same row.
                    this.btnRegister.Enabled = false;
                    Cursor.Current = Cursors.WaitCursor;
                    OIServerErrorCode error = OIServerErrorCode.NoError;
                    DataStorageInfo info = ClientContext.Current.LicenseChecker.GetManagedAccount(setting.FarmId);
                    if (info != null)
                        error = logic.RegisterByManagedAccount(info, ClientContext.Current.ClientInfo);
                    else
                        error = logic.Register(setting, ClientContext.Current.ClientInfo);

                    if (error == OIServerErrorCode.NoError)
                    {
                        // Stores the status in the license checker before LoadLicense, which reads
                        // statuses from it, so the row shows the change without a new check.
                        SetClientStatus(setting.FarmId, ClientStatus.Registered);
                        LoadLicense();
                        MessageBox.Show(LabelResources.LabelText020(), LabelResources.LabelText019(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else if (error == OIServerErrorCode.Trial)
                    {
                        SetClientStatus(setting.FarmId, ClientStatus.Trial);
                        LoadLicense();
                        MessageBox.Show(LabelResources.LabelText020(), LabelResources.LabelText019(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                        ShowRegisterErrorMessage(error, true);
                    Cursor.Current = Cursors.Default;
                    RefreshButtons();
                }
            }
        }

        /// <summary>
        /// isRegister picks the action label. Most codes fill a shared StringResources2 format
        /// string with that label and a code-specific one. RegisterFailed and UnregisterFailed show
        /// only the action label, and any other code, NoError included, shows nothing.
        /// </summary>
        private void ShowRegisterErrorMessage(OIServerErrorCode error, bool isRegister)
        {
            string registerOrUnregisterStr = isRegister ? LabelResources.LabelText018() : LabelResources.LabelText025();
            string title = LabelResources.LabelText019();
            switch (error)
            {
                case OIServerErrorCode.LicenseInvalid:
                    string info = LabelResources.LabelText013();
                    MessageBox.Show(string.Format(StringResources2.GetString(-565571885), registerOrUnregisterStr, info), title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case OIServerErrorCode.ExceedLicenseNumber:
                    MessageBox.Show(string.Format(StringResources2.GetString(-565571885), registerOrUnregisterStr, LabelResources.LabelText016()), title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case OIServerErrorCode.ServerDown:
                    MessageBox.Show(string.Format(StringResources2.GetString(-565571885), registerOrUnregisterStr, LabelResources.LabelText012()), title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case OIServerErrorCode.UnknownError:
                    MessageBox.Show(string.Format(StringResources2.GetString(-565571885), registerOrUnregisterStr, LabelResources.LabelText023()), title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case OIServerErrorCode.NoDataListConfig:
                    MessageBox.Show(string.Format(StringResources2.GetString(-565571885), registerOrUnregisterStr, LabelResources.LabelText015()), title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case OIServerErrorCode.RegisterFailed:
                    MessageBox.Show(registerOrUnregisterStr, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case OIServerErrorCode.UnregisterFailed:
                    MessageBox.Show(registerOrUnregisterStr, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case OIServerErrorCode.ServerNotInstall:
                    MessageBox.Show(string.Format(StringResources2.GetString(-565571885), registerOrUnregisterStr, LabelResources.LabelText021()), title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Writes through the shared license checker after a successful call, so the next
        /// LoadLicense shows the new status.
        /// </summary>
        private void SetClientStatus(string farmId, ClientStatus status)
        {
            ClientContext.Current.LicenseChecker.SetClientStatus(farmId, status);
        }

        /// <summary>
        /// Mirrors btnRegister_Click using UnegisterByManagedAccount or Unregister. Only NoError
        /// counts as success and stores Unregistered; every other code, Trial included, is reported
        /// as an unregister error.
        /// </summary>
        private void btnUnRegister_Click(object sender, EventArgs e)
        {
            if (this.lsvLicense.SelectedItems.Count == 1)
            {
                if (this.DisplayUnRegisteButton())
                {
                    SiteSettings setting = this.lsvLicense.SelectedItems[0].Tag as SiteSettings;
                    RegistrationLogic logic = new RegistrationLogic();
                    this.btnUnRegister.Enabled = false;
                    Cursor.Current = Cursors.WaitCursor;
                    OIServerErrorCode error = OIServerErrorCode.NoError;
                    DataStorageInfo info = ClientContext.Current.LicenseChecker.GetManagedAccount(setting.FarmId);
                    if (info != null)
                        error = logic.UnegisterByManagedAccount(info, ClientContext.Current.ClientInfo);
                    else
                        error = logic.Unregister(setting, ClientContext.Current.ClientInfo);
                    if (error == OIServerErrorCode.NoError)
                    {
                        SetClientStatus(setting.FarmId, ClientStatus.Unregistered);
                        LoadLicense();
                        MessageBox.Show(LabelResources.LabelText026(), LabelResources.LabelText019(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                        ShowRegisterErrorMessage(error, false);
                    Cursor.Current = Cursors.Default;
                    RefreshButtons();
                }
            }
        }

        /// <summary>
        /// Shows the status cell's Tag text as a tooltip, offset from the pointer by half the
        /// cursor size, when the pointer is over a row that has one. It hides the tooltip over rows
        /// without a Tag and outside all rows.
        /// </summary>
        private void InfoListView_MouseMove(object sender, MouseEventArgs e)
        {
            ListViewItem item = this.lsvLicense.GetItemAt(e.X, e.Y);
            if (item != null)
            {
                ListViewItem.ListViewSubItem descriptionItem = item.SubItems[1];

                if (descriptionItem != null && descriptionItem.Tag != null && !serverDescriptionHover)
                {
                    // Example: entering row A shows its text and sets the flag, and the next move
                    // over A resets the flag. Later moves over A skip Show because hoverItem is A,
                    // while a later move over row B with a Tag shows B's text.
                    if (hoverItem == null || hoverItem != item)
                    {
                        toolTip.RemoveAll();
                        toolTip.Show(descriptionItem.Tag.ToString(), this.lsvLicense, e.X + this.Cursor.Size.Width / 2, e.Y + this.Cursor.Size.Height / 2);
                        hoverItem = item;
                        serverDescriptionHover = true;
                        return;
                    }
                }
                else if (descriptionItem != null && descriptionItem.Tag == null)
                {
                    // A row without error text hides the tooltip of the row left.
                    this.toolTip.Hide(lsvLicense);
                    hoverItem = null;
                }
                serverDescriptionHover = false;
                return;
            }
            // The pointer is over no row, so item is null here; clearing hoverItem lets
            // re-entering the same row show its tooltip again.
            this.toolTip.Hide(lsvLicense);
            hoverItem = item;
            serverDescriptionHover = false;
        }
    }
}
