/*
 * Lists the site connections held by an OutlookIntegrationSettings object and lets the user add,
 * edit and remove them through SiteSettingsForm dialogs, the buttons, double-click, the Delete key
 * and Enter. Each confirmed change modifies the settings' SiteConnections list directly, rebuilds
 * the list view through RefreshConnectionsList, and then raises OnSettingChanged so the host can
 * react. The settings come from the constructor or from the OiSettings setter. While none are set
 * the list shows only its header. defaultUrl remembers the site last added or edited, so the
 * rebuilt list can select that row again.
 */
namespace ElriFen.OutlookIntegration.UI
{
    using ElriFen.OutlookIntegration;
    using ElriFen.OutlookIntegration.Model;
    using ElriFen.OutlookIntegration.UI;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Windows.Forms;

    public class ConnectionsManagementControl : UserControl
    {
        /// <summary>
        /// Backing delegate for OnSettingChanged. RaiseSettingEvent invokes it.
        /// </summary>
        private SettingChangeHandler _handler;
        /// <summary>
        /// URL of the last site added or edited. BindConnections selects the rows that match it,
        /// and while it is empty it selects the first row instead.
        /// </summary>
        private string defaultUrl = string.Empty;
        /// <summary>
        /// Holds the SiteSettingsForm currently open. Every method that opens one disposes it after
        /// ShowDialog returns, on both OK and cancel.
        /// </summary>
        private SiteSettingsForm dialog;
        private OutlookIntegrationSettings m_oiSettings;
        private IContainer components;
        private Button btnEdit;
        private Button btnRemove;
        private Button btnAdd;
        private ListView listConnections;
        private FlowLayoutPanel flowLayoutPanel4;

        /// <summary>
        /// Lock-free subscribe and unsubscribe. Each accessor builds a new combined delegate from
        /// the value it last read. CompareExchange stores it only if _handler still holds that
        /// value; if another thread changed it in between, the loop retries with the newer value.
        /// </summary>
        public event SettingChangeHandler OnSettingChanged
        {
            add
            {
                SettingChangeHandler oldHandler;
                SettingChangeHandler tempHandler = this._handler;
                do
                {
                    oldHandler = tempHandler;
                    SettingChangeHandler newHandler = (SettingChangeHandler) Delegate.Combine(oldHandler, value);
                    tempHandler = Interlocked.CompareExchange<SettingChangeHandler>(ref this._handler, newHandler, oldHandler);
                }
                while (tempHandler != oldHandler);
            }
            remove
            {
                SettingChangeHandler oldHandler;
                SettingChangeHandler tempHandler = this._handler;
                do
                {
                    oldHandler = tempHandler;
                    SettingChangeHandler newHandler = (SettingChangeHandler) Delegate.Remove(oldHandler, value);
                    tempHandler = Interlocked.CompareExchange<SettingChangeHandler>(ref this._handler, newHandler, oldHandler);
                }
                while (tempHandler != oldHandler);
            }
        }

        public ConnectionsManagementControl(OutlookIntegrationSettings oiSettings)
        {
            this.m_oiSettings = oiSettings;
            this.InitializeComponent();
        }

        /// <summary>
        /// Leaves the settings null until OiSettings is set. Until then SiteConnections returns
        /// null and the list stays empty.
        /// </summary>
        public ConnectionsManagementControl()
        {
            this.InitializeComponent();
        }

        private void ConnectionsManagementControl_Load(object sender, EventArgs e)
        {
            this.RefreshConnectionsList();
        }

        /// <summary>
        /// The dialog fills in a fresh SiteSettings. Only on OK is it appended, made the default
        /// selection and announced. On cancel the object is simply dropped.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            SiteSettings site = new SiteSettings();
            this.dialog = new SiteSettingsForm(site);
            if (DialogResult.OK == this.dialog.ShowDialog())
            {
                this.SiteConnections.Add(site);
                this.defaultUrl = site.SiteUrl;
                this.RefreshConnectionsList();
                this.RaiseSettingEvent();
            }
            this.dialog.Dispose();
        }

        /// <summary>
        /// Follows the same dialog flow as btnAdd_Click, but adds the site to the settings passed
        /// in rather than this control's own. It leaves defaultUrl and the list view untouched and
        /// returns whether the user confirmed.
        /// </summary>
        internal bool AddSiteConnection(OutlookIntegrationSettings oiSettings)
        {
            SiteSettings site = new SiteSettings();
            this.dialog = new SiteSettingsForm(site);
            if (DialogResult.OK == this.dialog.ShowDialog())
            {
                this.dialog.Dispose();
                oiSettings.SiteConnections.Add(site);
                this.RaiseSettingEvent();
                return true;
            }
            this.dialog.Dispose();
            return false;
        }

        /// <summary>
        /// Editing needs exactly one selected row. With none or several selected, nothing happens,
        /// which matches RefreshButtonsStatus enabling the button only for a single selection.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            if (this.listConnections.SelectedItems.Count == 1)
            {
                ListViewItem item = this.listConnections.SelectedItems[0];
                this.EditSiteSetting(item);
            }
        }

        /// <summary>
        /// The dialog edits the SiteSettings object in place, so after OK only the list needs
        /// redrawing. Before editing, the row's URL is stored in defaultUrl so BindConnections can
        /// select that row again.
        /// </summary>
        private void EditSiteSetting(ListViewItem item)
        {
            SiteSettings site = item.Tag as SiteSettings;
            this.defaultUrl = site.SiteUrl;
            if (site == null)
            {
                throw new ArgumentException(LabelResources.LabelText050());
            }
            this.dialog = new SiteSettingsForm(site);
            this.dialog.IsEditMode = true;
            if (DialogResult.OK == this.dialog.ShowDialog())
            {
                this.RefreshConnectionsList();
                this.RaiseSettingEvent();
            }
            this.dialog.Dispose();
        }

        /// <summary>
        /// After the user answers Yes, the site behind every selected row is removed, and then the
        /// list is rebuilt and one change event is raised. The Delete key also calls this with null
        /// arguments, which it never reads.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (this.listConnections.SelectedItems.Count > 0)
            {
                string message = LabelResources.LabelText002();
                string caption = LabelResources.LabelText003();
                if (MessageBox.Show(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    foreach (ListViewItem item in this.listConnections.SelectedItems)
                    {
                        SiteSettings site = item.Tag as SiteSettings;
                        this.m_oiSettings.RemoveSiteConnection(site);
                    }
                    this.RefreshConnectionsList();
                    this.RaiseSettingEvent();
                }
            }
        }

        public void RefreshConnectionsList()
        {
            this.BindConnections();
            this.RefreshButtonsStatus();
        }

        private void BindConnections()
        {
            // Clear removes the columns as well as the items, so the single column is added again
            // on every rebuild, 5 pixels narrower than the list.
            this.listConnections.Clear();
            this.listConnections.Columns.Add(LabelResources.LabelText001(), this.listConnections.Width - 5);
            if (this.SiteConnections == null)
            {
                return;
            }
            foreach (SiteSettings settings in this.SiteConnections)
            {
                ListViewItem item = new ListViewItem(settings.SiteUrl) {
                    Tag = settings
                };
                this.listConnections.Items.Add(item);
                // Every site whose URL equals defaultUrl is selected, so if two sites share a URL
                // both rows end up selected.
                if (settings.SiteUrl == this.defaultUrl)
                {
                    item.Selected = true;
                }
            }
            // The first row is selected only when no URL has been remembered. A remembered URL
            // that is no longer in the list, for example after its site was removed, leaves no row
            // selected.
            if ((this.listConnections.Items.Count > 0) && string.IsNullOrEmpty(this.defaultUrl))
            {
                this.listConnections.Items[0].Selected = true;
            }
        }

        /// <summary>
        /// Edit is enabled for exactly one selected row and Remove for one or more. This runs after
        /// every rebuild and every selection change.
        /// </summary>
        private void RefreshButtonsStatus()
        {
            this.btnEdit.Enabled = this.listConnections.SelectedItems.Count == 1;
            this.btnRemove.Enabled = this.listConnections.SelectedItems.Count > 0;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(ConnectionsManagementControl));
            this.btnAdd = new Button();
            this.btnEdit = new Button();
            this.btnRemove = new Button();
            this.listConnections = new ListView();
            this.flowLayoutPanel4 = new FlowLayoutPanel();
            this.flowLayoutPanel4.SuspendLayout();
            base.SuspendLayout();
            manager.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.FlatAppearance.BorderSize = 0;
            this.btnRemove.Image = StringResources.StringImage5();
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
            this.btnRemove.MouseClick += new MouseEventHandler(this.btnRemove_MouseClick);
            this.btnRemove.MouseDown += new MouseEventHandler(this.btnRemove_MouseDown);
            this.btnRemove.MouseEnter += new EventHandler(this.btnRemove_MouseEnter);
            this.btnRemove.MouseLeave += new EventHandler(this.btnRemove_MouseLeave);
            manager.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.FlatAppearance.BorderSize = 0;
            this.btnEdit.Image = StringResources.StringImage1();
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new EventHandler(this.btnEdit_Click);
            this.btnEdit.MouseClick += new MouseEventHandler(this.btnEdit_MouseClick);
            this.btnEdit.MouseDown += new MouseEventHandler(this.btnEdit_MouseDown);
            this.btnEdit.MouseEnter += new EventHandler(this.btnEdit_MouseEnter);
            this.btnEdit.MouseLeave += new EventHandler(this.btnEdit_MouseLeave);
            manager.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.BackColor = Color.Transparent;
            this.btnAdd.FlatAppearance.BorderSize = 0;
            this.btnAdd.Image = StringResources.StringImage2();
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = false;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.btnAdd.MouseClick += new MouseEventHandler(this.btnAdd_MouseClick);
            this.btnAdd.MouseDown += new MouseEventHandler(this.btnAdd_MouseDown);
            this.btnAdd.MouseEnter += new EventHandler(this.btnAdd_MouseEnter);
            this.btnAdd.MouseLeave += new EventHandler(this.btnAdd_MouseLeave);
            manager.ApplyResources(this.listConnections, "listConnections");
            this.listConnections.FullRowSelect = true;
            this.listConnections.HideSelection = false;
            this.listConnections.Name = "listConnections";
            this.listConnections.UseCompatibleStateImageBehavior = false;
            this.listConnections.View = View.Details;
            this.listConnections.SelectedIndexChanged += new EventHandler(this.listConnections_SelectedIndexChanged);
            this.listConnections.KeyUp += new KeyEventHandler(this.listConnections_KeyUp);
            this.listConnections.MouseDoubleClick += new MouseEventHandler(this.listConnections_MouseDoubleClick);
            this.flowLayoutPanel4.Controls.Add(this.btnAdd);
            this.flowLayoutPanel4.Controls.Add(this.btnEdit);
            this.flowLayoutPanel4.Controls.Add(this.btnRemove);
            manager.ApplyResources(this.flowLayoutPanel4, "flowLayoutPanel4");
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            this.AutoScaleMode = AutoScaleMode.None;
            manager.ApplyResources(this, "$this");
            base.Controls.Add(this.flowLayoutPanel4);
            base.Controls.Add(this.listConnections);
            this.Name = "ConnectionsManagementControl";
            base.Load += new EventHandler(this.ConnectionsManagementControl_Load);
            this.flowLayoutPanel4.ResumeLayout(false);
            this.flowLayoutPanel4.PerformLayout();
            base.ResumeLayout(false);
        }

        private void listConnections_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                this.btnRemove_Click(null, null);
            }
        }

        /// <summary>
        /// GetItemAt returns null for a double-click on empty space, so only a double-click on a
        /// row opens the editor.
        /// </summary>
        private void listConnections_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ListViewItem itemAt = this.listConnections.GetItemAt(e.X, e.Y);
            if (itemAt != null)
            {
                this.EditSiteSetting(itemAt);
            }
        }

        private void listConnections_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.RefreshButtonsStatus();
        }

        /// <summary>
        /// While the list has focus, Enter opens the editor for the single selected row and returns
        /// true, so the key is not handled any further. Other keys, or Enter while focus is
        /// elsewhere, go to the base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            Control activeControl = base.ActiveControl;
            if (!ReferenceEquals(activeControl, this.listConnections))
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }
            if (keyData != Keys.Return)
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }
            this.btnEdit_Click(null, null);
            return true;
        }

        /// <summary>
        /// All three buttons share the same hover and press look: enter and mouse-down set a
        /// background image through OIUtility, and leave and click remove it again.
        /// </summary>
        private void btnAdd_MouseClick(object sender, MouseEventArgs e)
        {
            OIUtility.RemoveButtonBackgroundImage(sender as Button);
        }

        private void btnAdd_MouseDown(object sender, MouseEventArgs e)
        {
            OIUtility.SetButtonDownBackgroundImage(sender as Button);
        }

        private void btnAdd_MouseEnter(object sender, EventArgs e)
        {
            OIUtility.SetButtonBackgroundImage(sender as Button);
        }

        private void btnAdd_MouseLeave(object sender, EventArgs e)
        {
            OIUtility.RemoveButtonBackgroundImage(sender as Button);
        }

        private void btnRemove_MouseClick(object sender, MouseEventArgs e)
        {
            OIUtility.RemoveButtonBackgroundImage(sender as Button);
        }

        private void btnRemove_MouseDown(object sender, MouseEventArgs e)
        {
            OIUtility.SetButtonDownBackgroundImage(sender as Button);
        }

        private void btnRemove_MouseEnter(object sender, EventArgs e)
        {
            OIUtility.SetButtonBackgroundImage(sender as Button);
        }

        private void btnRemove_MouseLeave(object sender, EventArgs e)
        {
            OIUtility.RemoveButtonBackgroundImage(sender as Button);
        }

        private void btnEdit_MouseClick(object sender, MouseEventArgs e)
        {
            OIUtility.RemoveButtonBackgroundImage(sender as Button);
        }

        private void btnEdit_MouseDown(object sender, MouseEventArgs e)
        {
            OIUtility.SetButtonDownBackgroundImage(sender as Button);
        }

        private void btnEdit_MouseEnter(object sender, EventArgs e)
        {
            OIUtility.SetButtonBackgroundImage(sender as Button);
        }

        private void btnEdit_MouseLeave(object sender, EventArgs e)
        {
            OIUtility.RemoveButtonBackgroundImage(sender as Button);
        }

        /// <summary>
        /// Calls every subscriber with no arguments. With no subscribers it does nothing.
        /// </summary>
        private void RaiseSettingEvent()
        {
            if (this._handler != null)
            {
                this._handler();
            }
        }

        public OutlookIntegrationSettings OiSettings
        {
            get
            {
                return this.m_oiSettings;
            }
            set
            {
                this.m_oiSettings = value;
            }
        }

        /// <summary>
        /// Null while no settings are attached. BindConnections checks for this before looping over
        /// the sites.
        /// </summary>
        public List<SiteSettings> SiteConnections
        {
            get
            {
                if (this.OiSettings == null)
                {
                    return null;
                }
                return this.OiSettings.SiteConnections;
            }
        }
    }
}
