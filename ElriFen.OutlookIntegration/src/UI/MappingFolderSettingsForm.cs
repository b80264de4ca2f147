/*
 * Lets the user create or edit one mapping between a mail folder and a destination folder on a
 * site connection, with its upload format, attachment, after-upload and metadata options. On Load,
 * a form that has no settings object first runs SPListSelectionForm to pick a destination, then
 * fills its controls from the settings. The metadata mapping control is then given the owning
 * connection and loads content types, and OK stays disabled until that load completes. OK
 * validates the trimmed folder name against every connection's mappings and the add-in's folder
 * component, writes the controls back into the same settings object and, for a new mapping,
 * appends it to the chosen connection. SiteConnections must be assigned before the form is shown,
 * since loading, browsing and validation all read it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ElriFen.OutlookIntegration.Model;

namespace ElriFen.OutlookIntegration.UI
{
    /// <summary>
    /// Dialog for one mail folder mapped to a library destination. It edits the passed
    /// MappingFolderSettings in place, so the caller's object changes on OK; Cancel, or closing the
    /// window, restores it from a snapshot taken before any edits.
    /// </summary>
    public class MappingFolderSettingsForm : Form
    {
        /// <summary>
        /// The object being edited: the caller's own instance after the settings constructor, or
        /// the new object built in Load when creating.
        /// </summary>
        MappingFolderSettings mappingFolderSettings;
        /// <summary>
        /// Snapshot used for rollback on Cancel or close. It starts blank and is refreshed from
        /// mappingFolderSettings in the settings constructor and again after a destination is
        /// chosen in create mode.
        /// </summary>
        MappingFolderSettings mappingFolderSettingsClone = new MappingFolderSettings();

        /// <summary>
        /// Connection that owns the folder. The selection form sets it when creating or browsing;
        /// otherwise GetCurrentConnection looks it up on first use.
        /// </summary>
        SiteSettings currentSiteConnection;
        /// <summary>
        /// True only when Load built the settings itself; SaveFolderSettings then adds them to
        /// currentSiteConnection's MappingFolders.
        /// </summary>
        bool isNewMappingFolder;
        SPListSelectionForm spListSelection;
        /// <summary>
        /// Must be set before showing: Load, ExistsFolder and GetCurrentConnection enumerate it,
        /// and the selection forms receive it.
        /// </summary>
        public List<SiteSettings> SiteConnections;
        /// <summary>
        /// Holds the name the selection form set when creating a mapping. It stays empty if
        /// creation is declined and is not updated when the user later renames the folder in the
        /// text box.
        /// </summary>
        public string newMappingFolderName = string.Empty;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBoxMailOptions;
        private System.Windows.Forms.CheckBox checkBoxUploadAttachments;
        private System.Windows.Forms.ComboBox comboBoxUploadFormat;
        private System.Windows.Forms.Label labelUploadFormat;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label labelAfterUpload;
        private System.Windows.Forms.Panel panelHeader;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Label labelNote;
        private System.Windows.Forms.Label labelFolderURL;
        private System.Windows.Forms.Label labelFolderName;
        private System.Windows.Forms.TextBox textBoxArchiveURL;
        private System.Windows.Forms.TextBox textBoxFolderName;
        private System.Windows.Forms.Button btnBrowseFolder;
        private System.Windows.Forms.GroupBox groupBoxMetadata;
        private System.Windows.Forms.RadioButton radioBtnRemove;
        private System.Windows.Forms.RadioButton radioBtnArchive;
        private System.Windows.Forms.CheckBox checkBoxReconfirm;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelActions;
        private MetadataMappingControl metadataMappingControl1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panelFolderURL;
        private System.Windows.Forms.Panel panelFolderNameLabel;
        private System.Windows.Forms.Panel panelFolderURLLabel;

        public MappingFolderSettingsForm()
        {
            InitializeComponents();
        }

        /// <summary>
        /// Edits an existing mapping. The snapshot is taken here, before the form can change
        /// anything, so Cancel returns the object to its state at construction.
        /// </summary>
        public MappingFolderSettingsForm(MappingFolderSettings settings)
        {
            InitializeComponents();
            mappingFolderSettings = settings;
            mappingFolderSettingsClone.CopyFrom(mappingFolderSettings);
        }

        /// <summary>
        /// Without a settings object the form switches to create mode; otherwise it goes straight
        /// to filling the controls and starting the metadata load.
        /// </summary>
        private void MappingFolderSettingsForm_Load(object sender, EventArgs e)
        {
            if (mappingFolderSettings == null)
            {
                isNewMappingFolder = true;
                // Defaults for a new mapping: attachments included, source mail kept, MSG Unicode
                // format, no destination reconfirmation.
                MappingFolderSettings settings = new MappingFolderSettings();
                settings.IncludeAttachment = true;
                settings.RemoveSourceMail = false;
                settings.UploadFileFormat = FileFormat.MSGUnicode;
                settings.ReconfirmDestination = false;
                mappingFolderSettings = settings;

                // The selection form fills the settings passed to it in place, so
                // mappingFolderSettings already carries the chosen name and destination when
                // ShowDialog returns OK.
                spListSelection = new SPListSelectionForm(SiteConnections);
                spListSelection.MappingFolderSetting = mappingFolderSettings;
                if (DialogResult.OK == spListSelection.ShowDialog())
                {
                    newMappingFolderName = mappingFolderSettings.MappingFolderName;
                    currentSiteConnection = spListSelection.SelectedSiteConnection;
                }
                else
                {
                    // Declining the selection abandons the dialog; the return keeps LoadSettings
                    // and the metadata control from running on the unfilled settings.
                    this.Close();
                    return;
                }
                // Re-snapshot so a later Cancel returns to the destination just chosen rather than
                // to the blank object the clone held until now.
                mappingFolderSettingsClone.CopyFrom(mappingFolderSettings);
            }
            LoadSettings();

            // The connection is set before LoadContentTypes, and both handlers are attached first,
            // so the loading and completed events of this first load already toggle the OK button.
            metadataMappingControl1.currentConnectionSettings = GetCurrentConnection();
            metadataMappingControl1.OnMetadataLoading += new OnMetadataLoading(metadataMappingControl1_OnMetadataLoading);
            metadataMappingControl1.OnMetadataLoadCompleted += new OnMetadataLoadCompleted(metadataMappingControl1_OnMetadataLoadCompleted);
            metadataMappingControl1.folderSettings = mappingFolderSettings;
            metadataMappingControl1.LoadContentTypes();
        }

        /// <summary>
        /// Searches only while currentSiteConnection is still null, comparing each connection's
        /// mapping names with the edited folder's name, ignoring case. The loop does not stop at a
        /// match, so if several connections hold that name the last one wins; with no match the
        /// result stays null.
        /// </summary>
        private SiteSettings GetCurrentConnection()
        {
            if (currentSiteConnection == null)
            {
                foreach (SiteSettings connection in SiteConnections)
                {
                    foreach (MappingFolderSettings folder in connection.MappingFolders)
                    {
                        if (String.Equals(folder.MappingFolderName, mappingFolderSettings.MappingFolderName, StringComparison.OrdinalIgnoreCase))
                            currentSiteConnection = connection;
                    }
                }
            }
            return currentSiteConnection;
        }

        /// <summary>
        /// Called on Load and again after browsing, which is why the format list is cleared before
        /// the five items are added.
        /// </summary>
        private void LoadSettings()
        {
            ComboBox.ObjectCollection uploadFormatSources = comboBoxUploadFormat.Items;
            uploadFormatSources.Clear();

            uploadFormatSources.Add(new FileFormatItem() { MailFormat = FileFormat.MSGUnicode, Description = LabelResources.LabelText007() });
            uploadFormatSources.Add(new FileFormatItem() { MailFormat = FileFormat.HTML, Description = LabelResources.LabelText005() });
            uploadFormatSources.Add(new FileFormatItem() { MailFormat = FileFormat.TXT, Description = LabelResources.LabelText008() });
            uploadFormatSources.Add(new FileFormatItem() { MailFormat = FileFormat.Doc, Description = LabelResources.LabelText004() });
            uploadFormatSources.Add(new FileFormatItem() { MailFormat = FileFormat.MHTML, Description = LabelResources.LabelText006() });

            // Selects the item whose format equals the stored one; when none matches, the combo
            // keeps no selection. Selecting an item raises SelectedIndexChanged, which forces the
            // attachment check box.
            FileFormat format = mappingFolderSettings.UploadFileFormat;
            foreach (object item in comboBoxUploadFormat.Items)
            {
                if ((item as FileFormatItem).MailFormat == format)
                {
                    comboBoxUploadFormat.SelectedItem = item;
                    break;
                }
            }

            textBoxFolderName.Text = mappingFolderSettings.MappingFolderName;
            textBoxFolderName.Select();
            textBoxArchiveURL.Text = mappingFolderSettings.FolderFullUrl;

            // Keeping source mail selects Archive and removal selects Remove; both radios are set
            // explicitly so neither keeps an earlier state.
            radioBtnArchive.Checked = !mappingFolderSettings.RemoveSourceMail;
            radioBtnRemove.Checked = !(radioBtnArchive.Checked);
            // Set after the format is selected, so the stored attachment value replaces the one
            // SelectedIndexChanged forced, while the enabled state that handler chose remains.
            checkBoxUploadAttachments.Checked = mappingFolderSettings.IncludeAttachment;
            checkBoxReconfirm.Checked = mappingFolderSettings.ReconfirmDestination;

        }

        /// <summary>
        /// Only a successful validation saves, sets OK and closes; otherwise the warning has been
        /// shown and the form stays open for correction.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            if (ValidateData())
            {
                SaveFolderSettings();
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// The name is trimmed, so "  Invoices " is stored as "Invoices", the same value
        /// ValidateData checked. The format cast expects the combo to hold a selected
        /// FileFormatItem.
        /// </summary>
        private void SaveFolderSettings()
        {
            mappingFolderSettings.MappingFolderName = this.textBoxFolderName.Text.Trim();
            mappingFolderSettings.RemoveSourceMail = radioBtnRemove.Checked;
            mappingFolderSettings.UploadFileFormat =
                (comboBoxUploadFormat.SelectedItem as FileFormatItem).MailFormat;
            mappingFolderSettings.IncludeAttachment = checkBoxUploadAttachments.Checked;
            mappingFolderSettings.ReconfirmDestination = checkBoxReconfirm.Checked;
            // Adding happens only here, on OK, so a cancelled new mapping never enters the
            // connection's list.
            if (isNewMappingFolder)
                currentSiteConnection.MappingFolders.Add(mappingFolderSettings);
            // A null result from the control keeps whatever metadata mapping the settings already
            // hold.
            MatadataMapping mapping = metadataMappingControl1.CollectMatadataMapping();

            if (mapping != null)
                mappingFolderSettings.MailMatadataMapping = mapping;
        }

        /// <summary>
        /// Restores the snapshot before closing; FormClosing then sees a Cancel result and copies
        /// it once more, which leaves the same values.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            mappingFolderSettings.CopyFrom(mappingFolderSettingsClone);
            this.DialogResult = DialogResult.Cancel;
            this.Close();
            Cursor.Current = Cursors.Default;
        }


        /// <summary>
        /// Closing the window other than by OK (for example by the title bar's close button) rolls
        /// back as Cancel does.
        /// </summary>
        private void MappingFolderSettingsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult != DialogResult.OK)
                mappingFolderSettings.CopyFrom(mappingFolderSettingsClone);
        }

        /// <summary>
        /// An empty or whitespace-only name fails at once with a warning. The duplicate checks
        /// below run only when the name differs from the stored one.
        /// </summary>
        private bool ValidateData()
        {
            bool result = true;
            string folderName = textBoxFolderName.Text.Trim();

            if (String.IsNullOrEmpty(folderName))
            {
                result = false;
                MessageBox.Show(LabelResources.LabelText043(), LabelResources.LabelText042(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return result;
            }

            // Comparison ignores case, so a stored "Invoices" and a typed " invoices " count as
            // unchanged and skip both checks; a typed "Archive" is checked against every mapping
            // of every connection first, then against the add-in's folder component.
            if (!string.Equals(folderName, mappingFolderSettings.MappingFolderName, StringComparison.OrdinalIgnoreCase))
            {
                // Both checks and the messages use the trimmed name, the one that is saved.
                if (this.ExistsFolder(folderName))
                {
                    result = false;
                    MessageBox.Show(
                        String.Format(LabelResources.LabelText041(), folderName),
                        LabelResources.LabelText040(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (OfficeIntegration.GetAddIn().UIComponentManager.FolderComponent.DoesFolderExist(folderName))
                {
                    result = false;
                    MessageBox.Show(
                        String.Format(LabelResources.LabelText045(), folderName),
                        LabelResources.LabelText044(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return result;
        }

        /// <summary>
        /// Reports whether any mapping in any connection has the name, ignoring case. The break
        /// leaves only the inner loop, but once result is true nothing resets it, so later
        /// connections cannot undo a match.
        /// </summary>
        private bool ExistsFolder(string folderName)
        {
            bool result = false;
            foreach (SiteSettings siteConnection in SiteConnections)
            {
                foreach (MappingFolderSettings mappingFolder in siteConnection.MappingFolders)
                {
                    if (String.Equals(mappingFolder.MappingFolderName, folderName, StringComparison.OrdinalIgnoreCase))
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Only MSG Unicode allows attachments: choosing it checks and enables the box, and any
        /// other format clears and disables it. The handler reads SelectedItem, so it expects a
        /// selected FileFormatItem.
        /// </summary>
        private void comboBoxUploadFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            if ((comboBoxUploadFormat.SelectedItem as FileFormatItem).MailFormat== FileFormat.MSGUnicode)
            {
                checkBoxUploadAttachments.Checked = true;
                checkBoxUploadAttachments.Enabled = true;
            }
            else
            {
                checkBoxUploadAttachments.Enabled = false;
                checkBoxUploadAttachments.Checked = false;
            }
        }

        /// <summary>
        /// Lets the user pick another destination for the same mail folder. The selection form
        /// works on a fresh object with the default options and the current MapiFolderEntryID, so
        /// the edited settings change only if the user confirms.
        /// </summary>
        private void btnBrowseFolder_Click(object sender, EventArgs e)
        {
            MappingFolderSettings newSetting = new MappingFolderSettings();
            newSetting.IncludeAttachment = true;
            newSetting.RemoveSourceMail = false;
            newSetting.UploadFileFormat = FileFormat.MSGUnicode;
            newSetting.ReconfirmDestination = false;
            newSetting.MapiFolderEntryID = mappingFolderSettings.MapiFolderEntryID;
            spListSelection = new SPListSelectionForm(SiteConnections);
            spListSelection.BrowseMode = true;
            spListSelection.MappingFolderSetting = newSetting;
            if (DialogResult.OK == spListSelection.ShowDialog())
            {
                // Copying replaces the edited object's values with the chosen ones, and
                // LoadSettings then refills the controls, so unsaved edits in them are lost. The
                // snapshot is not refreshed, so Cancel still returns to the state before browsing.
                mappingFolderSettings.CopyFrom(newSetting);
                currentSiteConnection = spListSelection.SelectedSiteConnection;
                LoadSettings();
                // The metadata control reloads content types for the new connection; its loading
                // event disables OK again until the load completes.
                metadataMappingControl1.currentConnectionSettings = currentSiteConnection;
                metadataMappingControl1.LoadContentTypes();
            }

        }

        /// <summary>
        /// Paired with the loading handler below, so OK cannot save while the metadata mapping is
        /// still loading.
        /// </summary>
        private void metadataMappingControl1_OnMetadataLoadCompleted()
        {
            this.buttonOK.Enabled = true;
        }

        private void metadataMappingControl1_OnMetadataLoading()
        {
            this.buttonOK.Enabled = false;
        }

        /// <summary>
        /// Keeps the form 31 pixels wider than the table; for example, a 400-pixel table gives a
        /// 431-pixel form.
        /// </summary>
        private void tableLayoutPanel1_Resize(object sender, EventArgs e)
        {
            this.Width = (sender as TableLayoutPanel).Size.Width + 31;
        }

        /// <summary>
        /// Disposes the designer component container when disposing; the base Form disposal
        /// releases the child controls.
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
        /// Builds and lays out the child controls. Each control's layout and text come from the
        /// form's resource set, looked up under the same key that becomes its Name. Layout is
        /// suspended during setup and resumed at the end, so it is not recomputed after each
        /// property change.
        /// </summary>
        private void InitializeComponents()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MappingFolderSettingsForm));
            this.groupBoxMailOptions = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanelActions = new System.Windows.Forms.FlowLayoutPanel();
            this.radioBtnArchive = new System.Windows.Forms.RadioButton();
            this.radioBtnRemove = new System.Windows.Forms.RadioButton();
            this.labelAfterUpload = new System.Windows.Forms.Label();
            this.checkBoxUploadAttachments = new System.Windows.Forms.CheckBox();
            this.comboBoxUploadFormat = new System.Windows.Forms.ComboBox();
            this.labelUploadFormat = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panelHeader = new System.Windows.Forms.Panel();
            this.labelTitle = new System.Windows.Forms.Label();
            this.labelNote = new System.Windows.Forms.Label();
            this.labelFolderURL = new System.Windows.Forms.Label();
            this.labelFolderName = new System.Windows.Forms.Label();
            this.textBoxArchiveURL = new System.Windows.Forms.TextBox();
            this.textBoxFolderName = new System.Windows.Forms.TextBox();
            this.btnBrowseFolder = new System.Windows.Forms.Button();
            this.groupBoxMetadata = new System.Windows.Forms.GroupBox();
            this.checkBoxReconfirm = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panelFolderNameLabel = new System.Windows.Forms.Panel();
            this.panelFolderURLLabel = new System.Windows.Forms.Panel();
            this.panelFolderURL = new System.Windows.Forms.Panel();
            this.metadataMappingControl1 = new MetadataMappingControl();
            this.groupBoxMailOptions.SuspendLayout();
            this.flowLayoutPanelActions.SuspendLayout();
            this.panelHeader.SuspendLayout();
            this.groupBoxMetadata.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panelFolderNameLabel.SuspendLayout();
            this.panelFolderURLLabel.SuspendLayout();
            this.panelFolderURL.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxMailOptions
            // 
            resources.ApplyResources(this.groupBoxMailOptions, StringResources2.GetString(-565573316));
            this.groupBoxMailOptions.Controls.Add(this.flowLayoutPanelActions);
            this.groupBoxMailOptions.Controls.Add(this.labelAfterUpload);
            this.groupBoxMailOptions.Controls.Add(this.checkBoxUploadAttachments);
            this.groupBoxMailOptions.Controls.Add(this.comboBoxUploadFormat);
            this.groupBoxMailOptions.Controls.Add(this.labelUploadFormat);
            this.groupBoxMailOptions.Name = StringResources2.GetString(-565573316);
            this.groupBoxMailOptions.TabStop = false;
            // 
            // flowLayoutPanelActions
            // 
            this.flowLayoutPanelActions.Controls.Add(this.radioBtnArchive);
            this.flowLayoutPanelActions.Controls.Add(this.radioBtnRemove);
            resources.ApplyResources(this.flowLayoutPanelActions, StringResources2.GetString(-565546524));
            this.flowLayoutPanelActions.Name = StringResources2.GetString(-565546524);
            // 
            // radioBtnArchive
            // 
            resources.ApplyResources(this.radioBtnArchive, StringResources2.GetString(-565573285));
            // Archive is the designer default; LoadSettings replaces it with the stored value.
            this.radioBtnArchive.Checked = true;
            this.radioBtnArchive.Name = StringResources2.GetString(-565573285);
            this.radioBtnArchive.TabStop = true;
            this.radioBtnArchive.UseVisualStyleBackColor = true;
            // 
            // radioBtnRemove
            // 
            resources.ApplyResources(this.radioBtnRemove, StringResources2.GetString(-565573299));
            this.radioBtnRemove.Name = StringResources2.GetString(-565573299);
            this.radioBtnRemove.TabStop = true;
            this.radioBtnRemove.UseVisualStyleBackColor = true;
            // 
            // labelAfterUpload
            // 
            resources.ApplyResources(this.labelAfterUpload, StringResources2.GetString(-565573257));
            this.labelAfterUpload.Name = StringResources2.GetString(-565573257);
            // 
            // checkBoxUploadAttachments
            // 
            resources.ApplyResources(this.checkBoxUploadAttachments, StringResources2.GetString(-565573275));
            // Checked by default, matching the MSG Unicode default format; LoadSettings sets the
            // stored value.
            this.checkBoxUploadAttachments.Checked = true;
            this.checkBoxUploadAttachments.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxUploadAttachments.Name = StringResources2.GetString(-565573275);
            this.checkBoxUploadAttachments.UseVisualStyleBackColor = true;
            // 
            // comboBoxUploadFormat
            // 
            this.comboBoxUploadFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxUploadFormat.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxUploadFormat, StringResources2.GetString(-565573502));
            this.comboBoxUploadFormat.Name = StringResources2.GetString(-565573502);
            this.comboBoxUploadFormat.SelectedIndexChanged += new System.EventHandler(this.comboBoxUploadFormat_SelectedIndexChanged);
            // 
            // labelUploadFormat
            // 
            resources.ApplyResources(this.labelUploadFormat, StringResources2.GetString(-565573461));
            this.labelUploadFormat.Name = StringResources2.GetString(-565573461);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, StringResources2.GetString(-565555314));
            this.buttonOK.Name = StringResources2.GetString(-565555314);
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, StringResources2.GetString(-565555271));
            // Escape is mapped to this button through CancelButton, so both routes run
            // buttonCancel_Click and its rollback.
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = StringResources2.GetString(-565555271);
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // panelHeader
            // 
            this.panelHeader.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.panelHeader.Controls.Add(this.labelTitle);
            this.panelHeader.Controls.Add(this.labelNote);
            resources.ApplyResources(this.panelHeader, StringResources2.GetString(-565556935));
            this.panelHeader.Name = StringResources2.GetString(-565556935);
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, StringResources2.GetString(-565556960));
            this.labelTitle.Name = StringResources2.GetString(-565556960);
            // 
            // labelNote
            // 
            resources.ApplyResources(this.labelNote, StringResources2.GetString(-565555358));
            this.labelNote.Name = StringResources2.GetString(-565555358);
            // 
            // labelFolderURL
            // 
            resources.ApplyResources(this.labelFolderURL, StringResources2.GetString(-565573415));
            this.labelFolderURL.Name = StringResources2.GetString(-565573415);
            // 
            // labelFolderName
            // 
            resources.ApplyResources(this.labelFolderName, StringResources2.GetString(-565573432));
            this.labelFolderName.Name = StringResources2.GetString(-565573432);
            // 
            // textBoxArchiveURL
            // 
            resources.ApplyResources(this.textBoxArchiveURL, StringResources2.GetString(-565573390));
            this.textBoxArchiveURL.Name = StringResources2.GetString(-565573390);
            // The URL is display-only and changes only through the browse button.
            this.textBoxArchiveURL.ReadOnly = true;
            this.textBoxArchiveURL.TabStop = false;
            // 
            // textBoxFolderName
            // 
            resources.ApplyResources(this.textBoxFolderName, StringResources2.GetString(-565573405));
            this.textBoxFolderName.Name = StringResources2.GetString(-565573405);
            // 
            // btnBrowseFolder
            // 
            resources.ApplyResources(this.btnBrowseFolder, StringResources2.GetString(-565573621));
            this.btnBrowseFolder.Name = StringResources2.GetString(-565573621);
            this.btnBrowseFolder.UseVisualStyleBackColor = true;
            this.btnBrowseFolder.Click += new System.EventHandler(this.btnBrowseFolder_Click);
            // 
            // groupBoxMetadata
            // 
            resources.ApplyResources(this.groupBoxMetadata, StringResources2.GetString(-565573570));
            this.groupBoxMetadata.Controls.Add(this.metadataMappingControl1);
            this.groupBoxMetadata.Name = StringResources2.GetString(-565573570);
            this.groupBoxMetadata.TabStop = false;
            // 
            // checkBoxReconfirm
            // 
            resources.ApplyResources(this.checkBoxReconfirm, StringResources2.GetString(-565573599));
            this.checkBoxReconfirm.Name = StringResources2.GetString(-565573599);
            this.checkBoxReconfirm.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, StringResources2.GetString(-565573562));
            // Row 0 holds the URL label, the URL panel and the browse button in column 2; row 1
            // holds the name label and the editable name.
            this.tableLayoutPanel1.Controls.Add(this.panelFolderNameLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panelFolderURLLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panelFolderURL, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBoxFolderName, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnBrowseFolder, 2, 0);
            this.tableLayoutPanel1.Name = StringResources2.GetString(-565573562);
            this.tableLayoutPanel1.TabStop = true;
            this.tableLayoutPanel1.Resize += new System.EventHandler(this.tableLayoutPanel1_Resize);
            // 
            // panelFolderNameLabel
            // 
            resources.ApplyResources(this.panelFolderNameLabel, StringResources2.GetString(-565573522));
            this.panelFolderNameLabel.Controls.Add(this.labelFolderName);
            this.panelFolderNameLabel.Name = StringResources2.GetString(-565573522);
            // 
            // panelFolderURLLabel
            // 
            resources.ApplyResources(this.panelFolderURLLabel, StringResources2.GetString(-565572709));
            this.panelFolderURLLabel.Controls.Add(this.labelFolderURL);
            this.panelFolderURLLabel.Name = StringResources2.GetString(-565572709);
            // 
            // panelFolderURL
            // 
            resources.ApplyResources(this.panelFolderURL, StringResources2.GetString(-565555077));
            this.panelFolderURL.Controls.Add(this.textBoxArchiveURL);
            this.panelFolderURL.Name = StringResources2.GetString(-565555077);
            // 
            // metadataMappingControl1
            // 
            resources.ApplyResources(this.metadataMappingControl1, StringResources2.GetString(-565572716));
            this.metadataMappingControl1.Name = StringResources2.GetString(-565572716);
            // 
            // MappingFolderSettingsForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, StringResources2.GetString(-565555740));
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.checkBoxReconfirm);
            this.Controls.Add(this.groupBoxMetadata);
            this.Controls.Add(this.panelHeader);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.groupBoxMailOptions);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringResources2.GetString(-565572687);
            this.ShowInTaskbar = false;
            // Load runs the create flow and fills the controls; FormClosing rolls back on every
            // close whose result is not OK.
            this.Load += new System.EventHandler(this.MappingFolderSettingsForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MappingFolderSettingsForm_FormClosing);
            this.groupBoxMailOptions.ResumeLayout(false);
            this.groupBoxMailOptions.PerformLayout();
            this.flowLayoutPanelActions.ResumeLayout(false);
            this.flowLayoutPanelActions.PerformLayout();
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            this.groupBoxMetadata.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panelFolderNameLabel.ResumeLayout(false);
            this.panelFolderNameLabel.PerformLayout();
            this.panelFolderURLLabel.ResumeLayout(false);
            this.panelFolderURLLabel.PerformLayout();
            this.panelFolderURL.ResumeLayout(false);
            this.panelFolderURL.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
