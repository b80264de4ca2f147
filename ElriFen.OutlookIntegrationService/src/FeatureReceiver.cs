/*
 * Installs the list template files shipped with the feature into the site collection's list
 * template gallery on activation, and removes one named template on deactivation. FeatureActivated
 * finds the .stp files in the feature's ListTemplate folder and hands them, with the gallery, to
 * UploadTemplate. UploadTemplate replaces any gallery file of the same name and then calls
 * CheckIn, so the upload is checked in, published and approved as the library requires.
 * FeatureDeactivating passes a single file name to DeleteTemplate. Both paths act only when the
 * feature's parent is an SPSite.
 */
using System;
using System.Security.Permissions;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Security;
using Microsoft.SharePoint.Administration;
using System.IO;
using System.Web;

namespace ElriFen.OutlookIntegrationService
{
    /// <summary>
    /// This class handles events raised during feature activation, deactivation, installation, uninstallation, and upgrade.
    /// </summary>
    public class FeatureReceiver : SPFeatureReceiver
    {
        public FeatureReceiver()
        {

        }

        /// <summary>
        /// Nothing happens unless the feature is scoped to a site collection, and a missing
        /// ListTemplate folder also ends the method quietly. An upload or check-in failure
        /// propagates and fails the activation.
        /// </summary>
        public override void FeatureActivated(SPFeatureReceiverProperties properties)
        {
            // The feature parent is the SPSite that SharePoint passed in with the properties, so it
            // is not disposed here.
            SPSite site = properties.Feature.Parent as SPSite;
            if (site != null)
            {

                string rootDirectory = properties.Definition.RootDirectory;
                // The separator keeps the folder name from fusing with the last path segment: a
                // root ending in Feature1 yields Feature1\ListTemplate, not Feature1ListTemplate.
                if (!rootDirectory.EndsWith("\\"))
                    rootDirectory += "\\";

                string templateDir = rootDirectory + "ListTemplate";

                if (System.IO.Directory.Exists(templateDir))
                {
                    // Only files directly in the folder are taken and subfolders are ignored. An
                    // empty array makes UploadTemplate do nothing.
                    string[] templateFiles = System.IO.Directory.GetFiles(templateDir, "*.stp", SearchOption.TopDirectoryOnly);

                    // The cast yields null if the catalog is not a document library, and
                    // UploadTemplate then skips all work.
                    SPDocumentLibrary templateGallery = site.GetCatalog(SPListTemplateType.ListTemplateCatalog) as SPDocumentLibrary;

                    UploadTemplate(templateGallery, templateFiles);

                }
            }
        }

        public override void FeatureDeactivating(SPFeatureReceiverProperties properties)
        {
            // The platform's SPSite is not disposed here.
            SPSite site = properties.Feature.Parent as SPSite;
            if (site != null)
            {
                SPDocumentLibrary templateGallery = site.GetCatalog(SPListTemplateType.ListTemplateCatalog) as SPDocumentLibrary;

                // Only the gallery file of exactly the template's name is removed.
                DeleteTemplate(templateGallery, ProjectGlobal.OIListTemplateFileName + ".stp");
            }
        }

        public override void FeatureInstalled(SPFeatureReceiverProperties properties)
        {

        }

        public override void FeatureUninstalling(SPFeatureReceiverProperties properties)
        {
        }

        /// <summary>
        /// Each template file is handled in turn. Gallery items with the same leaf name are found
        /// and their IDs saved, the new bytes are read, the old items are deleted, and the file is
        /// added with overwrite before CheckIn makes it available. A failure on one file stops the
        /// loop, so earlier files stay uploaded and later ones are not touched.
        /// </summary>
        private void UploadTemplate(SPDocumentLibrary templateGallery, string[] templateFiles)
        {
            if (templateGallery != null)
            {
                FileInfo fileInfo;
                SPQuery ogQuery;
                SPListItemCollection ogItems;
                int itemCount;
                int[] ogIds;

                foreach (string templateFile in templateFiles)
                {
                    fileInfo = new FileInfo(templateFile);
                    ogQuery = new SPQuery();
                    // Only a gallery file of exactly this name is replaced.
                    ogQuery.Query = string.Format("<Where><Eq><FieldRef Name='FileLeafRef'/><Value Type='Text'>{0}</Value></Eq></Where>", fileInfo.Name);

                    ogItems = templateGallery.GetItems(ogQuery);
                    itemCount = ogItems.Count;
                    // The IDs are copied into a fixed array before any delete, so the deletes
                    // below do not work through the query result itself.
                    ogIds = new int[itemCount];

                    for (int i = 0; i < itemCount; i++)
                    {
                        ogIds[i] = ogItems[i].ID;
                    }

                    try
                    {
                        // Read before the old template is deleted, so a file that cannot be read
                        // leaves the old one in place.
                        byte[] templateData = System.IO.File.ReadAllBytes(templateFile);

                        foreach (int i in ogIds)
                        {
                            templateGallery.Items.DeleteItemById(i);
                        }

                        // Overwrites any file of the same name.
                        SPFile restoredTemplate = templateGallery.RootFolder.Files.Add(fileInfo.Name, templateData, true);

                        CheckIn(restoredTemplate.Item);
                    }
                    catch (Exception)
                    {
                        // A template that cannot be read or uploaded fails the activation.
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same leaf-name lookup as UploadTemplate. A null gallery or no matching item
        /// means nothing is deleted.
        /// </summary>
        private void DeleteTemplate(SPDocumentLibrary templateGallery, string templateFileName)
        {
            if (templateGallery != null)
            {
                SPQuery ogQuery;
                SPListItemCollection ogItems;
                int itemCount;
                int[] ogIds;

                ogQuery = new SPQuery();
                ogQuery.Query = string.Format("<Where><Eq><FieldRef Name='FileLeafRef'/><Value Type='Text'>{0}</Value></Eq></Where>", templateFileName);

                ogItems = templateGallery.GetItems(ogQuery);
                itemCount = ogItems.Count;
                ogIds = new int[itemCount];

                for (int i = 0; i < itemCount; i++)
                {
                    ogIds[i] = ogItems[i].ID;
                }

                foreach (int i in ogIds)
                {
                    // Each delete failure is swallowed, so the remaining items are still tried and
                    // this method never stops deactivation.
                    try
                    {
                        templateGallery.Items.DeleteItemById(i);
                    }
                    catch (Exception) { }
                }
            }
        }

        /// <summary>
        /// Moves the uploaded file through each step it still needs, in order. A checked-out file
        /// gets a major check-in, a draft is then published, and a pending or draft moderation
        /// state is then approved. Level is read again before each step because the previous step
        /// may have changed it. A file that is already published is left as is.
        /// </summary>
        private void CheckIn(SPListItem listItem)
        {
            if (listItem.Level != SPFileLevel.Published)
            {
                try
                {
                    if (listItem.Level == SPFileLevel.Checkout)
                        listItem.File.CheckIn("ElriFen OutlookIntegration Email Library Template Feature Activation",
                            SPCheckinType.MajorCheckIn);

                    if (listItem.Level == SPFileLevel.Draft)
                        listItem.File.Publish("ElriFen OutlookIntegration Email Library Template Feature Activation");

                    if (listItem.ModerationInformation.Status == SPModerationStatusType.Pending ||
                        listItem.ModerationInformation.Status == SPModerationStatusType.Draft)
                    {
                        listItem.ModerationInformation.Status = SPModerationStatusType.Approved;
                        listItem.File.Approve("ElriFen OutlookIntegration Email Library Template Feature Activation");
                    }
                }
                catch (Exception)
                {
                    // A template left unpublished fails the activation.
                    throw;
                }
            }
        }
    }
}
