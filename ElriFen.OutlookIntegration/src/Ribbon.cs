/*
 * Supplies Outlook's ribbon with its XML layout, its button images and its click handlers.
 * GetCustomUI returns one of two embedded XML resources, depending on whether the ribbon is for
 * the main explorer window or for a mail read window. Outlook then calls Ribbon_Load, GetImage and
 * OIRibbon_GetMappingFolderList by name as callbacks. The dynamic menu XML gives each mapping
 * folder a button whose tag is a 38-character GUID followed by the folder name. The move, copy and
 * attachment handlers strip that GUID to recover the folder name, then pass it with the selected
 * items to ProcessManager.ProcessUpload.
 */
using System;
using ElriFen.Office;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using Outlook = Microsoft.Office.Interop.Outlook;
using System.Drawing;
using ElriFen.OutlookIntegration.Model;
using ElriFen.OutlookIntegration.UI;

namespace ElriFen.OutlookIntegration
{
    using Office = Microsoft.Office.Core;

    /// <summary>
    /// Ribbon.cs
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public class Ribbon : Office.IRibbonExtensibility
    {
        /// <summary>
        /// The ribbon UI handed over in Ribbon_Load; it stays null until Outlook has loaded the
        /// ribbon.
        /// </summary>
        private Office.IRibbonUI ribbon;

        public Ribbon()
        {
        }

        #region IRibbonExtensibility members

        public string GetCustomUI(string ribbonID)
        {
            // Any ribbon ID not listed below gets an empty string, so that window shows no custom
            // controls.
            string ribbon = string.Empty;
            switch (ribbonID)
            {
                case "Microsoft.Outlook.Explorer":
                    // GetResourceText returns null rather than throwing when no embedded resource
                    // name matches, ignoring case.
                    ribbon = GetResourceText("ElriFen.OutlookIntegration.Ribbon.xml");
                    break;
                case "Microsoft.Outlook.Mail.Read":
                    ribbon = GetResourceText("ElriFen.OutlookIntegration.Ribbon1.xml");
                    break;
            }
            return ribbon;
        }

        #endregion

        #region Ribbon Callbacks

        public void Ribbon_Load(Office.IRibbonUI ribbonUI)
        {
            // The ribbon UI goes to UIComponentManager before it is kept in this class's field.
            OfficeIntegration.GetAddIn().UIComponentManager.InitializeRibbon(ribbonUI);
            this.ribbon = ribbonUI;
        }

        public stdole.IPictureDisp GetImage(Office.IRibbonControl control)
        {
            Image img = null;
            string pngName = "";
            // The control ID picks the glyph, and the image resource name is built as
            // "<prefix>.<glyph>.png". The three sync and refresh IDs share images, as do the two
            // attachment IDs. ContextMenuMove uses the attachment glyph, and any unlisted ID falls
            // back to the gear glyph.
            switch (control.Id)
            {
                case "InfoButton":
                    pngName = string.Format("{0}.{1}.png", PluginIdentity.ResourcePrefix, GlyphHelper.AboutGlyph);
                    break;
                case "LicenseButton":
                    pngName = string.Format("{0}.{1}.png", PluginIdentity.ResourcePrefix, GlyphHelper.LicenseGlyph);
                    break;
                case "ContextMenuMove":
                    pngName = string.Format("{0}.{1}.png", PluginIdentity.ResourcePrefix, GlyphHelper.AttachmentGlyph);
                    break;
                case "CopyButton":
                    pngName = string.Format("{0}.{1}.png", PluginIdentity.ResourcePrefix, GlyphHelper.CopyGlyph);
                    break;
                case "SettingsButton":
                    pngName = string.Format("{0}.{1}.png", PluginIdentity.ResourcePrefix, GlyphHelper.GearGlyph);
                    break;
                case "SyncItemsNowButton":
                    pngName = string.Format("{0}.{1}.png", PluginIdentity.ResourcePrefix, GlyphHelper.RefreshGlyph);
                    break;
                case "SyncMenu":
                    pngName = string.Format("{0}.{1}.png", PluginIdentity.ResourcePrefix, GlyphHelper.RefreshGlyph);
                    break;
                case "SyncMoveActiveFolderButtonMail":
                case "SyncMoveActiveFolderButtonCalendar":
                    pngName = string.Format("{0}.{1}.png", PluginIdentity.ResourcePrefix, GlyphHelper.SyncGlyph);
                    break;
                case "ContextMenuAttachmentCopy":
                case "AttachmentCopyButton":
                    pngName = string.Format("{0}.{1}.png", PluginIdentity.ResourcePrefix, GlyphHelper.AttachmentGlyph);
                    break;
                default:
                    pngName = string.Format("{0}.{1}.png", PluginIdentity.ResourcePrefix, GlyphHelper.GearGlyph);
                    break;
            }
            // The PNG is read from this assembly's manifest resources. The stream and the Image
            // are disposed only after ConvertImage.Convert has returned the IPictureDisp that
            // Outlook gets.
            Assembly solutionAssembly = Assembly.GetExecutingAssembly();
            using (Stream stream = solutionAssembly.GetManifestResourceStream(pngName))
            using (img = Image.FromStream(stream))
            {
                return ConvertImage.Convert(img);
            }
        }

        /// <summary>
        /// General Setting Button in Ribbon Function
        /// </summary>
        /// <param name="control">IRibbonControl</param>
        public void OIRibbonButtonSettings_Click(Office.IRibbonControl control)
        {
            OfficeIntegration.GetAddIn().UIComponentManager.ShowGeneralSettingsForm();
        }

        /// <summary>
        /// Callback Function of dynamic Menu 
        /// </summary>
        /// <param name="control">IRibbonControl</param>
        public string OIRibbon_GetMappingFolderList(Office.IRibbonControl control)
        {
            // The result is built as one XML string: OPEN_TAB, then one button per mapping folder,
            // then CLOSE_TAB. When no settings could be loaded, the method returns an empty string
            // instead.
            if (ClientContext.Current.OISettings != null)
            {
                StringBuilder btnNodesMail = new StringBuilder(RibbonXmlGenerator.OPEN_TAB);
                // The counter makes button IDs unique within one menu, for example MENUID + "0"
                // and MENUID + "1" for two folders. It also advances for folders whose button is
                // skipped.
                int i = 0;
                // The "B" format gives a 38-character braced GUID. A fresh GUID is made for each
                // menu build, and every button in that menu shares it.
                string tagPrefix = Guid.NewGuid().ToString("B");
                foreach (MappingFolderSettings folderSetting in ClientContext.Current.OISettings.AllMappingFolders)
                {
                    string action = string.Empty;
                    string menuId = RibbonXmlGenerator.MENUID + i++;
                    string spFolderName = folderSetting.MappingFolderName;
                    // The tag joins the GUID and the folder name with nothing between them, so
                    // Substring(38) returns the bare name.
                    string tag = tagPrefix + folderSetting.MappingFolderName;
                    // The menu's own control ID decides which click callback the buttons get. For
                    // an ID not listed here, action stays empty and nothing is appended for that
                    // folder.
                    switch (control.Id)
                    {
                        case "CopyButton":
                            action = this.GenerateDynamicButton(menuId, spFolderName, RibbonXmlGenerator.COPYACTION, tag);
                            break;
                        case "ContextMenuAttachmentCopy":
                        case "AttachmentCopyButton":
                            action = this.GenerateDynamicButton(menuId, spFolderName, RibbonXmlGenerator.ATTACHMENTACTION, tag);
                            break;
                        case "ContextMenuMove":
                        case "SyncMoveActiveFolderButtonMail":
                        case "SyncMoveActiveFolderButtonCalendar":
                            action = this.GenerateDynamicButton(menuId, spFolderName, RibbonXmlGenerator.MOVEACTION, tag);
                            break;
                        case "SyncItemsNowButton":
                        case "SyncMenu":
                            action = this.GenerateDynamicButton(menuId, spFolderName, RibbonXmlGenerator.SYNCANDCOPYACTION, tag);
                            break;
                    }
                    btnNodesMail.Append(action);
                }

                btnNodesMail.Append(RibbonXmlGenerator.CLOSE_TAB);
                return btnNodesMail.ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Generate dynamic button content
        /// </summary>
        /// <param name="menuId">dynamic button Id</param>
        /// <param name="mappingFolderName">button Label</param>
        /// <param name="action">button callback function type</param>
        /// <param name="tagContent">button Tag</param>
        /// <returns></returns>
        private string GenerateDynamicButton(string menuId, string mappingFolderName, string action, string tagContent)
        {
            // XElement.ToString escapes quotes, ampersands and angle brackets in the label and tag
            // attribute values. A folder name with such characters therefore still gives
            // well-formed ribbon XML.
            XElement ret = new XElement(RibbonXmlGenerator.BUTTON,
                new XAttribute(RibbonXmlGenerator.ID, menuId),
                new XAttribute(RibbonXmlGenerator.LABEL, UITextHelper.FormatCaption(mappingFolderName)),
                new XAttribute(RibbonXmlGenerator.ONACTION, action),
                new XAttribute(RibbonXmlGenerator.TAG, tagContent));
            return ret.ToString();
        }

        /// <summary>
        /// Dynamic Menu button callback function for Move operation.
        /// </summary>
        /// <param name="control">IRibbonControl with information of button and tag.</param>
        public void moveButton_Click(Office.IRibbonControl control)
        {
            // Substring(38) drops the braced GUID prefix. For a tag such as "{...}Sales" it yields
            // "Sales", which names the mapping folder to upload to.
            string mappingFolderName = control.Tag.ToString().Substring(38);
            // The active explorer's current selection is uploaded. The final true argument is the
            // only thing that sets this handler apart from copyButton_Click.
            OfficeIntegration.GetAddIn().ProcessManager.ProcessUpload(mappingFolderName, null, OfficeIntegration.GetAddIn().Application.ActiveExplorer().Selection, true);
        }

        /// <summary>
        /// Dynamic Menu button callback function for Copy operation.
        /// </summary>
        /// <param name="control">IRibbonControl with information of button and tag.</param>
        public void copyButton_Click(Office.IRibbonControl control)
        {
            string mappingFolderName = control.Tag.ToString().Substring(38);
            // Same call as in moveButton_Click, except that the final argument is false.
            OfficeIntegration.GetAddIn().ProcessManager.ProcessUpload(mappingFolderName, null, OfficeIntegration.GetAddIn().Application.ActiveExplorer().Selection, false);
        }

        /// <summary>
        /// Dynamic Menu button callback function for upload Attachment operation.
        /// </summary>
        /// <param name="control">IRibbonControl with information of button and tag.</param>
        public void attachmentButton_Click(Office.IRibbonControl control)
        {
            // Attachments stays null unless a source has a non-empty attachment selection; in that
            // case the user gets a warning instead of an upload.
            Outlook.AttachmentSelection attachments = null;
            // From a context menu the control carries the attachment selection itself; otherwise
            // the explorer is tried first, then an open inspector, if any.
            if (control.Context is Outlook.AttachmentSelection)
            {
                attachments = control.Context as Outlook.AttachmentSelection;
            }
            else
            {
                if (OfficeIntegration.GetAddIn().Application.ActiveExplorer().AttachmentSelection.Count > 0)
                {
                    attachments = OfficeIntegration.GetAddIn().Application.ActiveExplorer().AttachmentSelection;
                }
                else if (OfficeIntegration.GetAddIn().Application.ActiveInspector() != null && OfficeIntegration.GetAddIn().Application.ActiveInspector().AttachmentSelection.Count > 0)
                {
                    attachments = OfficeIntegration.GetAddIn().Application.ActiveInspector().AttachmentSelection;
                }
            }
            if (attachments != null)
            {
                string mappingFolderName = control.Tag.ToString().Substring(38);
                OfficeIntegration.GetAddIn().ProcessManager.ProcessUpload(mappingFolderName, null, attachments, false);
            }
            else
            {
                // The warning text and caption come from LabelText071 and LabelText072, and
                // ProcessUpload is not called.
                MessageBox.Show(LabelResources.LabelText071(), LabelResources.LabelText072(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// About Button in Ribbon Function
        /// </summary>
        /// <param name="control">IRibbonControl</param>
        public void OIRibbonButtonAbout_Click(Office.IRibbonControl control)
        {
            OfficeIntegration.GetAddIn().UIComponentManager.ShowAboutForm();
        }

        public void OIRibbonButtonLicense_Click(Office.IRibbonControl control)
        {
            OfficeIntegration.GetAddIn().UIComponentManager.ShowLicenseForm();
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Scans every manifest resource name with a linear search and compares case-insensitively.
        /// The first match is read in full as text; with no match, the method returns null.
        /// </summary>
        private static string GetResourceText(string resourceName)
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            string[] resourceNames = asm.GetManifestResourceNames();
            for (int i = 0; i < resourceNames.Length; ++i)
            {
                if (string.Compare(resourceName, resourceNames[i], StringComparison.OrdinalIgnoreCase) == 0)
                {
                    using (StreamReader resourceReader = new StreamReader(asm.GetManifestResourceStream(resourceNames[i])))
                    {
                        if (resourceReader != null)
                        {
                            return resourceReader.ReadToEnd();
                        }
                    }
                }
            }
            return null;
        }
        #endregion
    }
}
