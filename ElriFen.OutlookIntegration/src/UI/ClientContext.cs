/*
 * Holds the add-in's shared state in one lazily created instance: settings, mapping-folder entry
 * IDs and the license manager. Settings are loaded on first access and then cached.
 * ReloadOISettings drops the cached settings and entry IDs together, so the next read reloads
 * both. Changes are written back only through PersistSettingIfNeed.
 */
using System.Collections.Generic;
using ElriFen.OutlookIntegration.Model;
using ElriFen.OutlookIntegration.BL;
using ElriFen.WS.Wrapper.Model;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace ElriFen.OutlookIntegration.UI
{
    public class ClientContext
    {
        private static ClientContext current;
        private OutlookIntegrationSettings settings;
        private List<string> mappingFolders;
        private ClientLicenseManager licenseChecker;
        private ClientContext() { }

        public static ClientContext Current
        {
            get
            {
                // The instance is created on first access and reused after that, because the
                // constructor is private.
                if (current == null)
                {
                    current = new ClientContext();
                }
                return current;
            }
        }

        public OutlookIntegrationSettings OISettings
        {
            get
            {
                // When LoadSettings returns null, nothing is cached, so every later read tries to
                // load again.
                if (settings == null)
                {
                    settings = new ConfigurationLogic().LoadSettings();
                }
                return settings;
            }
        }

        public List<string> MappingFolderEntryIDs
        {
            get
            {
                // The list is built once from the mapping folders' MAPI entry IDs. It stays null
                // while no settings can be loaded.
                if (mappingFolders == null && OISettings != null)
                {
                    mappingFolders = new List<string>();
                    OISettings.AllMappingFolders.ForEach(folder=>mappingFolders.Add(folder.MapiFolderEntryID));
                }
                return mappingFolders;
            }
        }

        public void ReloadOISettings()
        {
            // Both caches are cleared together so the entry-ID list can never lag behind reloaded
            // settings.
            settings = null;
            mappingFolders = null;
        }

        public void PersistSettingIfNeed()
        {
            // Saving happens only when settings have been loaded and NeedPersist is set; otherwise
            // this call does nothing.
            if (settings != null && settings.NeedPersist == true)
            {
                ConfigurationLogic confLogic = new ConfigurationLogic();
                confLogic.SaveOrUpdateSettings(current.OISettings);
            }
        }
        public Outlook.Store OIStore
        {
            get
            {
                Outlook.Store store=null;
                // Nothing is cached here, so each read scans the session's stores again. It
                // returns the first store whose file path equals OIFolderManager.StorePath, or
                // null when none does.
                foreach (Outlook.Store s in OfficeIntegration.GetAddIn().Application.Session.Stores)
                {
                    if (s.FilePath == OIFolderManager.StorePath)
                    {
                        store = s;
                        break;
                    }
                }
                return store;
            }
        }

        public ClientLicenseManager LicenseChecker
        {
            get
            {
                if (this.licenseChecker == null)
                {
                    this.licenseChecker = new ClientLicenseManager();
                }
                return this.licenseChecker;
            }
        }

        public ClientInfo ClientInfo
        {
            get
            {
                // This property shares its lazily created manager with LicenseChecker, so both
                // return data from the same instance.
                if (this.licenseChecker == null)
                {
                    this.licenseChecker = new ClientLicenseManager();
                }
                return this.licenseChecker.ClientInfo;
            }
        }
    }
}
