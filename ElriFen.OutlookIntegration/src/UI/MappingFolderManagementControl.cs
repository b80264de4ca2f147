/*
 * Builds a list of folder links from OiSettings.SiteConnections on load and again after every add,
 * edit or delete, and keeps each row's MappingFolderSettings in its Tag. Selection decides which
 * buttons are enabled and which link Edit and Delete act on. After a dialog returns OK or a delete
 * runs, the list is rebuilt first and then the OnSettingChanged event is raised. The
 * mappingFolderToBeSelected field carries a folder name across a rebuild so that row is selected
 * again. OiSettings must be set before Load or the Add button, or the list shows only its headers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ElriFen.OutlookIntegration.Model;

namespace ElriFen.OutlookIntegration.UI
{
    /// <summary>
    /// Settings panel that lists folder links from every site connection and lets the user add,
    /// edit and remove them.
    /// </summary>
    public class MappingFolderManagementControl : UserControl
    {
        private System.ComponentModel.IContainer components;
        private ListView listViewMappingFolders;
        private Button btnAdd;
        private Button btnEdit;
        private Button btnDelete;
        private FlowLayoutPanel flowLayoutPanelButtons;
        /// <summary>
        /// Backing delegate for OnSettingChanged. It is changed only through the event accessors
        /// and is null while no handler is attached.
        /// </summary>
        private SettingChangeHandler settingChangeHanlder;
        /// <summary>
        /// The list is built from this object's SiteConnections, and DeleteMappingFolder removes
        /// links through it.
        /// </summary>
        private OutlookIntegrationSettings currentOiSettings;
        /// <summary>
        /// The name of the item to select after the next rebuild. When it is empty, the first item
        /// is selected.
        /// </summary>
        private string mappingFolderToBeSelected = String.Empty;

        /// <summary>
        /// Leaves OiSettings null, so the list stays empty until OiSettings is set and
        /// RefreshMappingFolders is called.
        /// </summary>
        public MappingFolderManagementControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chaining to this() builds the child controls first. Because the settings are stored
        /// before Load, the first Load fills the list.
        /// </summary>
        public MappingFolderManagementControl(OutlookIntegrationSettings oiSettings) : this()
        {
            currentOiSettings = oiSettings;
        }

        #region Component Designer generated code

        /// <summary>
        /// Only components is released here. The list, buttons and panel are child controls, and
        /// base.Dispose releases those.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Text, sizes and positions come from the resource file through ApplyResources. Each
        /// button has Click, MouseDown, MouseClick, MouseEnter and MouseLeave handlers, and the
        /// last four swap its background image.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MappingFolderManagementControl));
            this.listViewMappingFolders = new System.Windows.Forms.ListView();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.flowLayoutPanelButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewMappingFolders
            // 
            resources.ApplyResources(this.listViewMappingFolders, "listViewMappingFolders");
            this.listViewMappingFolders.FullRowSelect = true;
            this.listViewMappingFolders.HideSelection = false;
            this.listViewMappingFolders.Name = "listViewMappingFolders";
            this.listViewMappingFolders.UseCompatibleStateImageBehavior = false;
            this.listViewMappingFolders.View = System.Windows.Forms.View.Details;
            this.listViewMappingFolders.SelectedIndexChanged += new System.EventHandler(this.listViewMappingFolders_SelectedIndexChanged);
            this.listViewMappingFolders.KeyUp += new System.Windows.Forms.KeyEventHandler(this.listViewMappingFolders_KeyUp);
            this.listViewMappingFolders.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listViewMappingFolders_MouseDoubleClick);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.FlatAppearance.BorderSize = 0;
            this.btnAdd.Image = StringResources.StringImage2();
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            this.btnAdd.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnBtnAddMouseUp);
            this.btnAdd.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnBtnAddMouseDown);
            this.btnAdd.MouseEnter += new System.EventHandler(this.OnBtnAddMouseEnter);
            this.btnAdd.MouseLeave += new System.EventHandler(this.OnBtnAddMouseLeave);
            // 
            // btnEdit
            // 
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.FlatAppearance.BorderSize = 0;
            this.btnEdit.Image = StringResources.StringImage1();
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            this.btnEdit.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnBtnEditMouseUp);
            this.btnEdit.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnBtnEditMouseDown);
            this.btnEdit.MouseEnter += new System.EventHandler(this.OnBtnEditMouseEnter);
            this.btnEdit.MouseLeave += new System.EventHandler(this.OnBtnEditMouseLeave);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.FlatAppearance.BorderSize = 0;
            this.btnDelete.Image = StringResources.StringImage5();
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            this.btnDelete.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnBtnDeleteMouseUp);
            this.btnDelete.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnBtnDeleteMouseDown);
            this.btnDelete.MouseEnter += new System.EventHandler(this.OnButtonMouseEnter);
            this.btnDelete.MouseLeave += new System.EventHandler(this.OnButtonMouseLeave);
            // 
            // flowLayoutPanelButtons
            // 
            this.flowLayoutPanelButtons.Controls.Add(this.btnAdd);
            this.flowLayoutPanelButtons.Controls.Add(this.btnEdit);
            this.flowLayoutPanelButtons.Controls.Add(this.btnDelete);
            resources.ApplyResources(this.flowLayoutPanelButtons, "flowLayoutPanelButtons");
            this.flowLayoutPanelButtons.Name = "flowLayoutPanelButtons";
            // 
            // MappingFolderManagementControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.flowLayoutPanelButtons);
            this.Controls.Add(this.listViewMappingFolders);
            this.Name = "MappingFolderManagementControl";
            this.Load += new System.EventHandler(this.MappingFolderManagementControl_Load);
            this.flowLayoutPanelButtons.ResumeLayout(false);
            this.flowLayoutPanelButtons.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Adds and removes handlers with a compare-and-swap loop, so changes from other threads
        /// are not lost.
        /// </summary>
        public event SettingChangeHandler OnSettingChanged
        {
            add
            {
                SettingChangeHandler oldHanlder;
                // The field is read once before the loop. Each retry then uses the value that
                // CompareExchange returned instead of reading the field again.
                SettingChangeHandler tempHandler = settingChangeHanlder;
                do
                {
                    oldHanlder = tempHandler;
                    // When no handler is attached yet, oldHanlder is null and Combine returns just
                    // value.
                    var newHandler = (SettingChangeHandler) Delegate.Combine(oldHanlder, value);
                    // If another thread changed the delegate between the read and the swap, the
                    // loop retries with the newer value.
                    tempHandler = System.Threading.Interlocked.CompareExchange(ref settingChangeHanlder, newHandler, oldHanlder);
                } while (tempHandler != oldHanlder);
            }
            // Removing the last handler makes Delegate.Remove return null, so SettingChanged skips
            // the call. Removing a handler that was never added leaves the delegate unchanged.
            remove
            {
                SettingChangeHandler oldHanlder;
                SettingChangeHandler tempHandler = settingChangeHanlder;
                do
                {
                    oldHanlder = tempHandler;
                    var newHandler = (SettingChangeHandler) Delegate.Remove(oldHanlder, value);
                    tempHandler = System.Threading.Interlocked.CompareExchange(ref settingChangeHanlder, newHandler, oldHanlder);
                } while (tempHandler != oldHanlder);
            }
        }

        /// <summary>
        /// Setting this does not rebuild the list, so call RefreshMappingFolders afterwards.
        /// </summary>
        public OutlookIntegrationSettings OiSettings
        {
            set { currentOiSettings = value; }
            get { return currentOiSettings; }
        }

        public List<SiteSettings> SiteConnections
        {
            get
            {
                // Returns null when no settings are assigned, so callers must check for null.
                if (OiSettings != null)
                {
                    return OiSettings.SiteConnections;
                }
                return null;
            }
        }

        /// <summary>
        /// Buttons are updated after the rebuild so they reflect the selection that the rebuild
        /// just made.
        /// </summary>
        public void RefreshMappingFolders()
        {
            AddMappingFolders();
            RefreshButtonsStatus();
        }

        /// <summary>
        /// Same steps as RefreshMappingFolders, run when the control is first loaded.
        /// </summary>
        private void MappingFolderManagementControl_Load(object sender, EventArgs e)
        {
            AddMappingFolders();
            RefreshButtonsStatus();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // SiteConnections is null when OiSettings is unset, and then this throws. With no site
            // connections, the user is only warned.
            if (SiteConnections.Count == 0)
            {
                MessageBox.Show(LabelResources.LabelText038(), LabelResources.LabelText037(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            var mappingFolderSettingsForm = new MappingFolderSettingsForm();
            // The dialog gets the site connections from OiSettings so it can offer them for the
            // new link.
            mappingFolderSettingsForm.SiteConnections = SiteConnections;

            // Cancel changes nothing. The list is not rebuilt and no event is raised.
            if (DialogResult.OK == mappingFolderSettingsForm.ShowDialog())
            {
                // The new folder is remembered so that the rebuilt list selects it.
                mappingFolderToBeSelected = mappingFolderSettingsForm.newMappingFolderName;
                RefreshMappingFolders();
                // Raised after the rebuild, so handlers see the list with the new link in it.
                SettingChanged();
            }
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            // Editing needs exactly one selected item, which matches the enabled state of the Edit
            // button.
            if (listViewMappingFolders.SelectedItems.Count == 1)
            {
                var item = listViewMappingFolders.SelectedItems[0];
                EditMappingFolder(item);
            }
        }

        private void listViewMappingFolders_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Only a double-click on an item opens the editor. Empty space is ignored.
            var item = listViewMappingFolders.GetItemAt(e.X, e.Y);
            if (item != null)
            {
                EditMappingFolder(item);
            }
        }

        /// <summary>
        /// The button and the Delete key both use DeleteMappingFolder, which removes links at once
        /// with no confirmation.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            DeleteMappingFolder();
        }

        private void listViewMappingFolders_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                DeleteMappingFolder();
            }
        }

        /// <summary>
        /// Keeps the Edit and Delete buttons in line with each selection change.
        /// </summary>
        private void listViewMappingFolders_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshButtonsStatus();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            Control ctrl = ActiveControl;
            // Enter on the list is handled here because a ListView does not raise a click for it.
            // Returning true stops further processing of the key.
            if (ctrl == listViewMappingFolders)
            {
                if (keyData == Keys.Enter)
                {
                    // Null arguments are fine because btnEdit_Click does not use them.
                    btnEdit_Click(null, null);
                    return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Wired only to the Delete button. Add and Edit have their own handlers that do the same.
        /// </summary>
        private void OnButtonMouseEnter(object sender, EventArgs e)
        {
            var button = sender as Button;
            if (button != null)
            {
                OIUtility.SetButtonBackgroundImage(button);
            }
        }

        private void OnButtonMouseLeave(object sender, EventArgs e)
        {
            var button = sender as Button;
            if (button != null)
            {
                OIUtility.RemoveButtonBackgroundImage(button);
            }
        }

        private void OnBtnAddMouseEnter(object sender, EventArgs e)
        {
            var button = sender as Button;
            if (button != null)
            {
                OIUtility.SetButtonBackgroundImage(button);
            }
        }

        private void OnBtnAddMouseLeave(object sender, EventArgs e)
        {
            var button = sender as Button;
            if (button != null)
            {
                OIUtility.RemoveButtonBackgroundImage(button);
            }
        }

        private void OnBtnEditMouseEnter(object sender, EventArgs e)
        {
            var button = sender as Button;
            if (button != null)
            {
                OIUtility.SetButtonBackgroundImage(button);
            }
        }

        private void OnBtnEditMouseLeave(object sender, EventArgs e)
        {
            var button = sender as Button;
            if (button != null)
            {
                OIUtility.RemoveButtonBackgroundImage(button);
            }
        }

        /// <summary>
        /// Shows the pressed image while the button is held down. The matching MouseUp handlers are
        /// wired to MouseClick, and MouseLeave also removes the image.
        /// </summary>
        private void OnBtnAddMouseDown(object sender, MouseEventArgs e)
        {
            var button = sender as Button;
            if (button != null)
            {
                OIUtility.SetButtonDownBackgroundImage(button);
            }
        }

        private void OnBtnDeleteMouseDown(object sender, MouseEventArgs e)
        {
            var button = sender as Button;
            if (button != null)
            {
                OIUtility.SetButtonDownBackgroundImage(button);
            }
        }

        private void OnBtnEditMouseDown(object sender, MouseEventArgs e)
        {
            var button = sender as Button;
            if (button != null)
            {
                OIUtility.SetButtonDownBackgroundImage(button);
            }
        }

        /// <summary>
        /// Runs on MouseClick, so the pressed image is cleared after a completed click.
        /// </summary>
        private void OnBtnAddMouseUp(object sender, MouseEventArgs e)
        {
            var button = sender as Button;
            if (button != null)
            {
                OIUtility.RemoveButtonBackgroundImage(button);
            }
        }

        private void OnBtnDeleteMouseUp(object sender, MouseEventArgs e)
        {
            var button = sender as Button;
            if (button != null)
            {
                OIUtility.RemoveButtonBackgroundImage(button);
            }
        }

        private void OnBtnEditMouseUp(object sender, MouseEventArgs e)
        {
            var button = sender as Button;
            if (button != null)
            {
                OIUtility.RemoveButtonBackgroundImage(button);
            }
        }

        /// <summary>
        /// Edit, double-click and Enter all open the editor through this method.
        /// </summary>
        private void EditMappingFolder(ListViewItem itemToBeEdit)
        {
            // The dialog edits the settings object kept in the row's Tag. If the Tag is not a
            // MappingFolderSettings, the cast gives null and reading the name below throws.
            var mappingSettingFrm = new MappingFolderSettingsForm(itemToBeEdit.Tag as MappingFolderSettings);
            // Set before the dialog opens. If the dialog renames the folder, the new name will not
            // match and nothing is selected.
            mappingFolderToBeSelected = (itemToBeEdit.Tag as MappingFolderSettings).MappingFolderName;
            mappingSettingFrm.SiteConnections = this.SiteConnections;

            // On Cancel the remembered name stays set, so the next rebuild still selects by that
            // name.
            if (DialogResult.OK == mappingSettingFrm.ShowDialog())
            {
                RefreshMappingFolders();
                SettingChanged();
            }
        }

        private void DeleteMappingFolder()
        {
            // With nothing selected, no settings change and no event is raised.
            if (listViewMappingFolders.SelectedItems.Count > 0)
            {
                // Removes every selected link and then rebuilds the list once.
                foreach (ListViewItem item in listViewMappingFolders.SelectedItems)
                {
                    var mappingFolder = item.Tag as MappingFolderSettings;
                    // Each link is removed through OiSettings, so this needs OiSettings to be set.
                    OiSettings.RemoveMappingFolder(mappingFolder);
                }
                RefreshMappingFolders();
                SettingChanged();
            }
        }

        private void RefreshButtonsStatus()
        {
            // Edit is enabled only for a single selection. Delete is enabled for one or more.
            btnEdit.Enabled = (listViewMappingFolders.SelectedItems.Count == 1);
            // For example, with three rows selected, Edit is disabled and Delete is enabled.
            btnDelete.Enabled = listViewMappingFolders.SelectedItems.Count > 0;
        }

        /// <summary>
        /// mappingFolderToBeSelected is never cleared once it is set. After the first add or edit,
        /// later rebuilds keep selecting by that name, and the first-item default below no longer
        /// applies.
        /// </summary>
        private void AddMappingFolders()
        {
            // Clear also removes the columns, so they are added again on every rebuild.
            listViewMappingFolders.Clear();
            // Column widths are 170 and 380 pixels: folder name first, then the folder URL.
            listViewMappingFolders.Columns.Add(LabelResources.LabelText036(), 170);
            listViewMappingFolders.Columns.Add(LabelResources.LabelText039(), 380);

            if (SiteConnections != null)
            {
                foreach (SiteSettings siteSetting in SiteConnections)
                {
                    foreach (var mappingFolderSetting in siteSetting.MappingFolders)
                    {
                        // One row for each link, in site order and then in each site's link order.
                        ListViewItem item = new ListViewItem(mappingFolderSetting.MappingFolderName);
                        // Edit and Delete read the settings from this Tag, not from the row's
                        // text.
                        item.Tag = mappingFolderSetting;
                        item.UseItemStyleForSubItems = false;
                        item.SubItems.Add(new ListViewItem.ListViewSubItem(item, mappingFolderSetting.FolderFullUrl));
                        // Compares names exactly, case included. If several links share the name,
                        // all of them are selected.
                        if(string.Equals(this.mappingFolderToBeSelected, mappingFolderSetting.MappingFolderName))
                        {
                            // Selecting the item before it is added to the list still takes effect
                            // once it is added.
                            item.Selected = true;
                        }
                        listViewMappingFolders.Items.Add(item);
                    }
                }

                // When no name is remembered, the first item is selected so that Edit and Delete
                // have a target.
                if (listViewMappingFolders.Items.Count > 0 && string.IsNullOrEmpty(this.mappingFolderToBeSelected))
                {
                    // The first row is the first link of the first site that has any links.
                    listViewMappingFolders.Items[0].Selected = true;
                }
            }
        }

        /// <summary>
        /// Runs on the thread that handled the click or key, after the list has been rebuilt.
        /// </summary>
        private void SettingChanged()
        {
            // Reads the field directly. A handler removed on another thread between the check and
            // the call can still run.
            if (settingChangeHanlder != null)
            {
                settingChangeHanlder();
            }
        }
    }
}
