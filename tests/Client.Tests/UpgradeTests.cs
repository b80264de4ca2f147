/*
 * Builds an installation in the old format and checks that startup converts it. The current
 * settings file is deleted, and the old site and folder-mapping files are written as XML encrypted
 * with TripleDESEncrypt. The add-in is then started and the converted settings are read back. The
 * first test checks the connection's account, the mapping's list identifiers and field mappings,
 * the upgrade marker, the renamed backup and the mapping folder. The second shows that an empty
 * folder-mapping file still lets the sites through, with no mappings.
 */
using System.IO;
using System.Linq;
using ElriFen.Common.Encrypt;
using ElriFen.OutlookIntegration.BL;
using ElriFen.OutlookIntegration.Model;
using Microsoft.Office.Interop.Outlook;
using Xunit;

namespace ElriFen.OutlookIntegration.Tests
{
    /// <summary>
    /// Shares the AddIn collection with the startup and upload tests, so none of them touches the
    /// settings directory while this class runs.
    /// </summary>
    [Collection("AddIn")]
    public class UpgradeTests
    {
        [Fact]
        public void StartupUpgradesTheOldSettingsFilesIntoTheSettingsTheAddInReadsAndMakesTheMappingsFolder()
        {
            // A 3.x installation: no current settings, its sites and folder mappings in two encrypted files (the key is the
            // converter's own). Nothing listens at the server's address, so the list details cannot be fetched.
            string site = Settings.ClosedSite;
            Settings.PauseEarlierListener();
            ConfigurationLogic logic = new ConfigurationLogic();
            // With the current settings file gone, startup finds only the old files and takes the
            // upgrade path.
            File.Delete(logic.ConfigFilePath);
            // The old site entry keeps domain and user name apart; the conversion joins them with
            // a backslash, as asserted below.
            WriteOldSettings("Settings.xml", "<Settings><SiteConnection><Site><ServerUrl>" + site + "</ServerUrl><username>anna</username><domain>CORP</domain>"
                + "<password>secret</password><useWindowsAuth>false</useWindowsAuth></Site></SiteConnection></Settings>");
            // One old mapping for the list named Reports. Its three field mappings include a body
            // mapping, which the conversion drops.
            WriteOldSettings("FolderSettings.xml", "<FolderSettings><SiteSetting><ServerUrl>" + site + "</ServerUrl><ListName>Reports</ListName>"
                + "<ListId>6f1c1a52-0d6c-4d2e-9f4a-3b1f0f7e2c11</ListId><ListTitle>Shared Documents</ListTitle><WebID>0b5f4c2e-7a41-4a8e-b1c3-5d2e9f6a7b80</WebID>"
                + "<ListSubtype>101</ListSubtype><ListServerRelativeUrl>/sites/team/Shared Documents</ListServerRelativeUrl><HierarchySupport>true</HierarchySupport>"
                + "<ConflictType>Replace</ConflictType><MindateToFetchString /><SharePoint2010>true</SharePoint2010><FetchAllFields>false</FetchAllFields>"
                + "<Mappings><FieldMappings><FieldMapping UseAccountUser=\"false\" IsContentType=\"false\"><Enabled>true</Enabled><Properties>"
                + "<SendOn_EmailMessageProperties_DateSent>Sent</SendOn_EmailMessageProperties_DateSent><Body_EmailMessageProperties_EntireBody>Body</Body_EmailMessageProperties_EntireBody>"
                + "<Title_EmailMessageProperties_Subject>Title</Title_EmailMessageProperties_Subject></Properties></FieldMapping></FieldMappings></Mappings></SiteSetting></FolderSettings>");

            ThisAddIn addIn = new ThisAddIn();
            addIn.Application = new Application(null);
            addIn.RequestRibbonExtensibility();
            addIn.OnStartup();

            OutlookIntegrationSettings upgraded = logic.LoadSettings();
            // The converted settings record "3.*" as the version they were upgraded from.
            Assert.Equal("3.*", upgraded.UpgradeFrom);
            SiteSettings connection = Assert.Single(upgraded.SiteConnections);
            Assert.Equal(site, connection.SiteUrl);
            // An old entry with useWindowsAuth false becomes a connection with an account
            // specified.
            Assert.True(connection.SpecifyAccount);
            Assert.Equal("CORP\\anna", connection.Username);
            Assert.Equal("secret", connection.Password);
            MappingFolderSettings mapping = Assert.Single(connection.MappingFolders);
            // ListId is kept as written, while WebId comes back wrapped in braces. The web URL is
            // the site's server URL, and the mapping name stays the old ListName, not the list
            // title.
            Assert.Equal(new[] { "Reports", "Shared Documents", "6f1c1a52-0d6c-4d2e-9f4a-3b1f0f7e2c11", "{0b5f4c2e-7a41-4a8e-b1c3-5d2e9f6a7b80}", site },
                new[] { mapping.MappingFolderName, mapping.ListName, mapping.ListId, mapping.WebId, mapping.WebUrl });
            // The body has no item property to map.
            Assert.Equal(new[] { OutlookItemProperty.SentOn, OutlookItemProperty.Subject }, mapping.MailMatadataMapping.FieldMapping.Select(pair => pair.ItemProperty).ToArray());
            // The internal names follow the two kept properties in the same order.
            Assert.Equal(new[] { "Sent", "Title" }, mapping.MailMatadataMapping.FieldMapping.Select(pair => pair.InternalName));
            // The old site file is kept as a backup, so the next start does not upgrade again.
            Assert.False(logic.IsOldConfigExist());
            // After the upgrade the old site file is found under its name with a "___" prefix.
            Assert.True(File.Exists(Path.Combine(ConfigurationLogic.SettingsFilePath, "___Settings.xml")));
            // The upgraded mapping already has its Outlook folder from the same startup.
            Assert.True(addIn.UIComponentManager.FolderComponent.DoesFolderExist("Reports"));
            addIn.OnShutdown();
        }

        [Fact]
        public void StartupKeepsTheOldSitesWhenTheOldFolderSettingsFileIsEmpty()
        {
            string site = Settings.ClosedSite;
            // Called before each start, as in the other setups of this class.
            Settings.PauseEarlierListener();
            ConfigurationLogic logic = new ConfigurationLogic();
            File.Delete(logic.ConfigFilePath);
            WriteOldSettings("Settings.xml", "<Settings><SiteConnection><Site><ServerUrl>" + site + "</ServerUrl><username>anna</username><domain />"
                + "<password>secret</password><useWindowsAuth>false</useWindowsAuth></Site></SiteConnection></Settings>");
            // This file is written as plain empty text, not encrypted, so the converter reads
            // nothing from it.
            File.WriteAllText(Path.Combine(ConfigurationLogic.SettingsFilePath, "FolderSettings.xml"), string.Empty);

            ThisAddIn addIn = new ThisAddIn();
            addIn.Application = new Application(null);
            addIn.RequestRibbonExtensibility();
            addIn.OnStartup();

            OutlookIntegrationSettings upgraded = logic.LoadSettings();
            // The empty folder file does not stop the conversion from writing settings.
            Assert.NotNull(upgraded);
            SiteSettings connection = Assert.Single(upgraded.SiteConnections);
            // With an empty domain the user name stays as written, with no backslash prefix.
            Assert.Equal(new[] { site, "anna", "secret" }, new[] { connection.SiteUrl, connection.Username, connection.Password });
            Assert.Empty(connection.MappingFolders);
            addIn.OnShutdown();
        }

        /// <summary>
        /// Makes sure the settings directory exists, then writes the XML there encrypted with
        /// TripleDESEncrypt under the given key, in the shape the converter reads back.
        /// </summary>
        private static void WriteOldSettings(string name, string xml)
        {
            ConfigurationLogic.EnsureConfigFilePath();
            File.WriteAllText(Path.Combine(ConfigurationLogic.SettingsFilePath, name), TripleDESEncrypt.Encrypt(xml, "<decryption-key>"));
        }
    }
}
