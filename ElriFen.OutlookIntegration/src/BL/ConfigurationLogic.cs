/*
 * Locates, loads and saves the new settings file under the per-user application data folder, and
 * detects and backs up the old-format files. LoadSettings deserializes
 * OutlookIntegrationContent.xml and URL-decodes each site URL. SaveOrUpdateSettings creates the
 * folder when needed and serializes the settings back to the same path.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using ElriFen.OutlookIntegration.Model;

namespace ElriFen.OutlookIntegration.BL
{
    public class ConfigurationLogic
    {
        /// <summary>
        /// Recomputed on each get from the roaming application data folder plus the vendor and
        /// product folder names.
        /// </summary>
        public static string SettingsFilePath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), 
                    PluginIdentity.VendorFolder, PluginIdentity.ProductFolder);
            }
        }
     
    
        /// <summary>
        /// Get default config file name path.
        /// </summary>
        public string DefaultConfigFileName
        {
            get
            {
                return "OutlookIntegrationContent.xml";
            }
        }
       
        /// <summary>
        /// Get config file  path.
        /// </summary>
        public string ConfigFilePath
        {
            get
            {
                return Path.Combine(SettingsFilePath, DefaultConfigFileName);
            }
        }

        /// <summary>
        /// Load setting from OutlookIntegrationContent.xml
        /// </summary>
        /// <returns></returns>
        public OutlookIntegrationSettings LoadSettings()
        {
            OutlookIntegrationSettings settings = null;

            // A missing file yields null, so callers must check the result before using it.
            if (File.Exists(ConfigFilePath))
            {
                string xml = File.ReadAllText(ConfigFilePath, Encoding.UTF8);
                settings = ElriFen.Common.Xml.XmlSerializerT<OutlookIntegrationSettings>.Deserialize(xml);

                // Each SiteUrl is URL-decoded after loading, e.g. "a%20b" becomes "a b"; saving
                // writes the decoded form back without re-encoding.
                AvoidSpeicalChar(settings);
            }

            return settings;
        }

        private void AvoidSpeicalChar(OutlookIntegrationSettings settings)
        {
            foreach (var site in settings.SiteConnections)
            {
                site.SiteUrl = System.Web.HttpUtility.UrlDecode( site.SiteUrl);
            }
        }

        /// <summary>
        /// Save or update settings in OutlookIntegrationContent.xml
        /// </summary>
        /// <param name="settings"></param>
        public void SaveOrUpdateSettings(OutlookIntegrationSettings settings)
        {
            // The folder is created first, since File.WriteAllText fails when the directory is
            // missing.
            EnsureConfigFilePath();

            string xml = ElriFen.Common.Xml.XmlSerializerT<OutlookIntegrationSettings>.Serialize(settings);
            // Overwrites the whole file with the serialized settings as UTF-8.
            File.WriteAllText(ConfigFilePath,xml,Encoding.UTF8);          
        }

        /// <summary>
        /// Ensure the settings directory exists.
        /// </summary>
        public static void EnsureConfigFilePath()
        {
            if (!Directory.Exists(SettingsFilePath))
            {
                Directory.CreateDirectory(SettingsFilePath);
            }
        }

        /// <summary>
        /// Whether Old Config File Is Exist
        /// </summary>
        /// <returns></returns>
        public bool IsOldConfigExist()
        {
            // Both old files must exist; with only one present, the upgrade is not attempted.
            return File.Exists(Path.Combine(SettingsFilePath, "Settings.xml")) && File.Exists(Path.Combine(SettingsFilePath, "FolderSettings.xml"));
        }

        /// <summary>
        /// Rename the old settings file as a backup copy.
        /// </summary>
        public void RenameOldConfigFileName()
        {
            // Copy with overwrite, then delete, so an earlier backup is replaced.
            // FolderSettings.xml stays in place, but IsOldConfigExist then returns false.
            if (File.Exists(Path.Combine(SettingsFilePath, "Settings.xml")))
            {
                File.Copy(Path.Combine(SettingsFilePath, "Settings.xml"), Path.Combine(SettingsFilePath, "___Settings.xml"), true);
                File.Delete(Path.Combine(SettingsFilePath, "Settings.xml"));
            }
        }
    }

}
