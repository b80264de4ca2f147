/*
 * Keeps the add-in's own Outlook data store, a Unicode PST at StorePath, together with its root
 * folder, and mirrors the mapping folders in the settings as direct subfolders of that root.
 * BuildRootFolder finds the store by file path, then by name, and otherwise adds it; it caches the
 * root in mRoot. Update, ValidateMappingFolders and CreateMAPIFolder call it first and stop if it
 * fails. Update and ValidateMappingFolders snapshot the root's children by EntryID, create folders
 * for mappings that have no entry ID and write the new IDs back into the settings. Refresh then
 * rebuilds mFolderIds, the ID cache that SetCommandBarEnable checks.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using stdole;
using System.Xml.Serialization;
using System.Drawing;

using ElriFen.OutlookIntegration.Model;
using ElriFen.OutlookIntegration.BL;
using ElriFen.Office;
using Microsoft.Office.Core;
using System.Web.UI;

namespace ElriFen.OutlookIntegration.UI
{
    public class OIFolderManager : OIUIComponent
    {
        /// <summary>
        /// Entry IDs of every mapped folder plus the root, rebuilt by BuildFolderCache; a command
        /// bar is disabled while its folder's ID is in this list.
        /// </summary>
        private List<string> mFolderIds = new System.Collections.Generic.List<string>();
        /// <summary>
        /// Root folder of the add-in's store; null until BuildRootFolder succeeds, and set back to
        /// null by RemoveStoreEvent so the next build looks the store up again.
        /// </summary>
        private MAPIFolder mRoot;
        /// <summary>
        /// Static backing field for StorePath, shared by all instances and filled on first access.
        /// </summary>
        private static string mStorePath;
        private ListTypeImageHelper mImageHelper;
        /// <summary>
        /// Name given to the root folder when the store is created, and also the key for the
        /// fallback store lookup in BuildRootFolder.
        /// </summary>
        public static readonly string RootOIFolderName = LabelResources.LabelText054();
        public OIFolderManager(Microsoft.Office.Interop.Outlook.Application outlook)
            : base(outlook)
        {
        }
        /// <summary>
        /// Finds or creates the add-in's store and its root folder.
        /// </summary>
        public override void BuildComponent()
        {
            this.BuildRootFolder();
        }
        public static string StorePath
        {
            get
            {
                // Computed once by joining the settings directory with a resource file name and
                // cached from then on; there is no locking.
                if (string.IsNullOrEmpty(mStorePath))
                {
                    mStorePath = Path.Combine(ConfigurationLogic.SettingsFilePath, StringResources2.GetString(-565574297));
                }
                return mStorePath;
            }
        }
        public bool CanSetFolderIcon
        {
            get
            {
                // Icon support depends only on the Outlook version string starting with a
                // resource-supplied prefix; BuildRootFolder, AddMappingFolder and
                // UpdateMappingFolder all check it before touching icons.
                return outlook.Version.StartsWith(StringResources2.GetString(-565574480));
            }
        }

        private void RemoveStoreEvent(Store store, ref bool Cancel)
        {
            mRoot = null;
        }

        private void SetCommandBarEnable(CommandBar cb, Store store)
        {
            // The bar is disabled while the store is the add-in's own PST; the paths are compared
            // case-insensitively.
            cb.Enabled = !string.Equals(store.FilePath, OIFolderManager.StorePath, StringComparison.OrdinalIgnoreCase);
        }

        private void SetCommandBarEnable(CommandBar cb, MAPIFolder mapiFolder)
        {
            // Lookup against the cache from BuildFolderCache, so the result is only as current as
            // the last Refresh.
            if (mFolderIds.Contains(mapiFolder.EntryID))
            {
                cb.Enabled = false;
            }
            else
            {
                cb.Enabled = true;
            }
        }

        public override void Refresh()
        {
            // Runs silently, so name clashes are skipped without message boxes, and with
            // updateEntryIdOnly false, so existing folders are also renamed and given fresh icons.
            this.Update(ClientContext.Current.OISettings, true, false);
            ClientContext.Current.PersistSettingIfNeed();
            // Runs after Update, so the IDs of folders created there are included in the cache.
            this.BuildFolderCache();
        }

        private void BuildFolderCache()
        {
            // Cleared first so that mappings removed from the settings drop out of the cache.
            this.mFolderIds.Clear();
            if (ClientContext.Current.OISettings != null)
            {
                foreach (MappingFolderSettings ms in ClientContext.Current.OISettings.AllMappingFolders)
                {
                    if (!string.IsNullOrEmpty(ms.MapiFolderEntryID))
                    {
                        this.mFolderIds.Add(ms.MapiFolderEntryID);
                    }
                }
            }
            // The root's own ID is added, so the root counts as a mapped folder for
            // SetCommandBarEnable.
            if (mRoot != null)
            {
                mFolderIds.Add(mRoot.EntryID);
            }
        }

        /// <summary>
        /// Checks only the root's direct children, case-insensitively, and returns false when no
        /// root is cached; the loop keeps running after a match, which does not change the result.
        /// </summary>
        public bool DoesFolderExist(string folderName)
        {
            var retValue = false;
            if (this.mRoot != null)
            {
                foreach (MAPIFolder folder in this.mRoot.Folders)
                {
                    if (string.Equals(folder.Name, folderName, StringComparison.OrdinalIgnoreCase))
                    {
                        retValue = true;
                    }
                }
            }
            return retValue;
        }

        private bool BuildRootFolder()
        {
            var success = true;
            // Rebuilds only when no root is cached or its store is gone; otherwise it returns true
            // without calling Outlook.
            if (this.mRoot == null || this.mRoot.Store == null)
            {
                Store s = null;
                //find in existing store
                try
                {
                    // An exception from this call or from the store scan sends control to the
                    // lookup by name below.
                    ConfigurationLogic.EnsureConfigFilePath();
                    foreach (Store store in outlook.Session.Stores)
                    {
                        // Exact, case-sensitive path match. If several stores match, the last one
                        // wins.
                        if (store.FilePath == StorePath)
                        {
                            s = store;
                        }
                    }
                }
                catch (System.Exception)
                {
                    try
                    {
                        // Fallback: index the Stores collection by the root folder name. Any
                        // failure is ignored, which leaves s null.
                        var store = outlook.Session.Stores[RootOIFolderName];
                        if (store != null)
                        {
                            s = store;
                        }
                    }
                    catch { }
                }
                if (s == null)
                {
                    //create a new one
                    try
                    {
                        // Reached only when both lookups failed. After the store is added it is
                        // found again by path, and any exception in this block is swallowed, so s
                        // can stay null and the method reports failure.
                        outlook.Session.AddStoreEx(StorePath, OlStoreType.olStoreUnicode);
                        foreach (Store store in outlook.Session.Stores)
                        {
                            if (store.FilePath == StorePath)
                            {
                                s = store;
                            }
                        }
                        this.mRoot = s.GetRootFolder();
                        // The root is renamed and its web view set only here, when the store has
                        // just been created.
                        mRoot.Name = RootOIFolderName;
                        SetWebView(mRoot, PluginIdentity.RootFolderWebViewUrl);
                    }
                    catch (System.Exception)
                    {
                    }
                }

                // The root is fetched again even after creation, so mRoot always comes from the
                // store in s.
                if (s != null)
                {
                    //get the first found folder
                    mRoot = s.GetRootFolder();
                    if (CanSetFolderIcon)
                    {
                        try
                        {
                            // The icon is read from an embedded resource; errors are ignored so a
                            // missing or bad image does not fail the build.
                            using (var stream = typeof(OIFolderManager).Assembly.GetManifestResourceStream(PluginIdentity.ResourcePrefix + StringResources2.GetString(-565574638)))
                            using (var img = Image.FromStream(stream))
                            {
                                this.mRoot.SetCustomIcon((StdPicture)ElriFen.Office.ConvertImage.Convert(img));
                            }
                        }
                        catch { }
                    }
                }
                else
                {
                    // Failure means no store could be found or created.
                    success = false;
                }
            }
            return success;
        }

        private void SetWebView(MAPIFolder folder, string webViewURL)
        {
            // An empty URL leaves the folder's current web view settings untouched.
            if (!string.IsNullOrEmpty(webViewURL))
            {
                folder.WebViewURL = webViewURL;
                folder.WebViewOn = true;
            }
        }
        private void Update(OutlookIntegrationSettings settings, bool silent, bool updateEntryIdOnly)
        {
            var build = this.BuildRootFolder();
            if (settings == null || build == false)
            {
                return;
            }
            // Folders added in this loop are added to the snapshot, so a second new mapping with the
            // same name finds the name taken.
            var mapping = this.BuildMapping();
            foreach (SiteSettings ss in settings.SiteConnections)
            {
                foreach (MappingFolderSettings ms in ss.MappingFolders)
                {
                    var entryId = ms.MapiFolderEntryID;
                    var name = ms.MappingFolderName;
                    // Mappings without a name are skipped entirely.
                    if (string.IsNullOrEmpty(name))
                    {
                        continue;
                    }
                    // A mapping with no entry ID is new. It is blocked if any child of the root
                    // already has the same name; the comparison is exact because it checks the
                    // dictionary's values.
                    if (string.IsNullOrEmpty(entryId))
                    {
                        var nameExisting = mapping.ContainsValue(name);
                        if (nameExisting)
                        {
                            if (!silent)
                            {
                                MessageBox.Show(string.Format(LabelResources.LabelText045(), name), LabelResources.LabelText044(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            continue;
                        }
                        //add a new mapping folder
                        var newFolder = this.AddMappingFolder(ms, ss.Version);
                        entryId = newFolder.EntryID;
                        // The new ID is written back into the settings and NeedPersist is set, so
                        // Refresh's PersistSettingIfNeed can save it.
                        ms.MapiFolderEntryID = entryId;
                        mapping[entryId] = name;
                        settings.NeedPersist = true;
                    }
                    else if (!updateEntryIdOnly)
                    {
                        // The mapping has an entry ID and this is a full update: sync the folder
                        // if it is still a child of the root, otherwise recreate it.
                        var isExisting = mapping.ContainsKey(entryId);
                        if (isExisting)
                        {
                            var existFolder = OfficeIntegration.GetAddIn().Application.Session.GetFolderFromID(entryId, Type.Missing);
                            // Both branches refresh the icon; the rename happens only when the
                            // names differ, with case counting.
                            if (existFolder.Name != name)
                            {
                                existFolder.Name = name;
                                this.UpdateMappingFolder(existFolder, ms.ListType, ss.Version);
                            }
                            else
                            {
                                this.UpdateMappingFolder(existFolder, ms.ListType, ss.Version);
                            }
                        }
                        else
                        {
                            // The stored ID no longer matches any child of the root, so the folder
                            // is recreated under its name unless another child already has that
                            // name; the new ID replaces the stale one.
                            var nameExisting = mapping.ContainsValue(name);
                            if (nameExisting)
                            {
                                if (!silent)
                                {
                                    MessageBox.Show(string.Format(LabelResources.LabelText046(), name), LabelResources.LabelText044(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                continue;
                            }
                            //add a new mapping folder
                            var newFolder = this.AddMappingFolder(ms, ss.Version);
                            entryId = newFolder.EntryID;
                            ms.MapiFolderEntryID = entryId;
                            mapping[entryId] = name;
                            settings.NeedPersist = true;
                        }
                    }
                }
            }
        }


        private void UpdateMappingFolder(MAPIFolder mapiFolder, SupportedListType listType, SharePointVersion version)
        {
            // Without icon support this method changes nothing.
            if (!CanSetFolderIcon)
            {
                return;
            }
            StdPicture iconEnhanced = ImageHelper.GetStdPicture(listType, version);
            // A null picture leaves the folder's current icon as it is.
            if (iconEnhanced != null)
            {
                mapiFolder.SetCustomIcon(iconEnhanced);
            }
        }
        public ListTypeImageHelper ImageHelper
        {
            get
            {
                // Created lazily on first access; there is no locking.
                if (mImageHelper == null)
                {
                    mImageHelper = new ListTypeImageHelper();
                }
                return mImageHelper;
            }
        }
        private MAPIFolder AddMappingFolder(MappingFolderSettings mappingFolder, SharePointVersion version)
        {
            var folderName = mappingFolder.MappingFolderName;
            var webViewUrl = mappingFolder.WebViewUrl;
            StdPicture stdPicture = null;
            // stdPicture stays null without icon support, so CreateMAPIFolder skips setting an
            // icon.
            if (CanSetFolderIcon)
            {
                stdPicture = ImageHelper.GetStdPicture(mappingFolder.ListType, version);
            }
            return CreateMAPIFolder(folderName, webViewUrl, stdPicture);
        }

        private MAPIFolder CreateMAPIFolder(string folderName, string webViewUrl, StdPicture icon)
        {
            if (!string.IsNullOrEmpty(folderName))
            {
                // Ensures the root exists; the method returns null when the store is unavailable
                // or the name is empty.
                var build = this.BuildRootFolder();
                if (build == false)
                {
                    return null;
                }
                // Created directly under the root with the mail folder type.
                var newFolder = this.mRoot.Folders.Add(folderName, OlDefaultFolders.olFolderInbox);
                if (icon != null)
                {
                    try
                    {
                        newFolder.SetCustomIcon(icon);
                    }
                    catch { }
                }
                this.SetWebView(newFolder, webViewUrl);
                return newFolder;
            }
            return null;
        }
        internal bool ValidateMappingFolders(OutlookIntegrationSettings settings)
        {
            // Unlike Update, this also deletes folders listed as deleted. It always shows an error
            // on a name clash and returns false if any clash occurred.
            var build = this.BuildRootFolder();
            if (build == false)
            {
                return false;
            }
            var mapping = this.BuildMapping();
            var success = true;
            #region deal deleted folders

            foreach (MappingFolderSettings ms in settings.DeletedMappingFolders)
            {
                var entryId = ms.MapiFolderEntryID;
                // A listed folder is deleted only while it is still a child of the root; IDs found
                // elsewhere are left alone.
                if (mapping.ContainsKey(entryId))
                {
                    var folder = OfficeIntegration.GetAddIn().Application.Session.GetFolderFromID(entryId, Type.Missing);
                    if (folder != null)
                    {
                        folder.Delete();
                    }
                }
            }
            #endregion deal deleted folders

            foreach (SiteSettings ss in settings.SiteConnections)
            {
                foreach (MappingFolderSettings ms in ss.MappingFolders)
                {
                    var entryId = ms.MapiFolderEntryID;
                    var name = ms.MappingFolderName;
                    if (!string.IsNullOrEmpty(name))
                    {
                        // Only mappings that have no entry ID are handled; existing folders are
                        // not renamed or recreated here.
                        if (string.IsNullOrEmpty(entryId))
                        {
                            //add a new mapping folder
                            var nameExisting = mapping.ContainsValue(name);
                            if (nameExisting)
                            {
                                MessageBox.Show(string.Format(LabelResources.LabelText047(), name), LabelResources.LabelText044(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                success = false;
                                continue;
                            }
                            var newFolder = this.AddMappingFolder(ms, ss.Version);
                            entryId = newFolder.EntryID;
                            ms.MapiFolderEntryID = entryId;
                            mapping[entryId] = name;
                        }
                    }
                }
            }
            return success;
        }

        private static void ClearMappingFolders(OutlookIntegrationSettings settings, List<MappingFolderSettings> mappingFolders)
        {
            // Removes each listed mapping from the settings by its name and entry ID; an empty
            // list does nothing.
            if (mappingFolders.Count > 0)
            {
                foreach (var ms in mappingFolders)
                {
                    settings.DeleteMappingFolder(ms.MappingFolderName, ms.MapiFolderEntryID);
                }
            }
        }

        /// <summary>
        /// Snapshot from the root's direct children, entry ID to name, and empty when no root is
        /// cached. Callers add to it as they create folders, so names taken earlier in the same
        /// pass are seen.
        /// </summary>
        private Dictionary<string, string> BuildMapping()
        {
            var mapping = new Dictionary<string, string>();
            if (this.mRoot != null)
            {
                foreach (MAPIFolder folder in this.mRoot.Folders)
                {
                    mapping[folder.EntryID] = folder.Name;
                }
            }
            return mapping;
        }
    }
}
