using System.IO;
using ElriFen.OutlookIntegration.BL;
using ElriFen.OutlookIntegration.Model;
using Xunit;

namespace ElriFen.OutlookIntegration.Tests
{
    [Collection("AddIn")]
    public class SettingsTests
    {
        [Fact]
        public void SavedSettingsReadBackWithCredentialsEncryptedOnDiskAndTheSiteUrlDecoded()
        {
            // The settings form stores the site URL percent-encoded.
            Settings.Save("http%3a%2f%2f127.0.0.1%3a8080%2fsites%2fteam", "Reports");

            ConfigurationLogic logic = new ConfigurationLogic();
            string file = File.ReadAllText(logic.ConfigFilePath);
            OutlookIntegrationSettings loaded = logic.LoadSettings();

            Assert.StartsWith(ConfigurationLogic.SettingsFilePath, logic.ConfigFilePath);
            Assert.DoesNotContain("secret", file);
            SiteSettings site = Assert.Single(loaded.SiteConnections);
            Assert.Equal("http://127.0.0.1:8080/sites/team", site.SiteUrl);
            Assert.Equal("user", site.Username);
            Assert.Equal("secret", site.Password);
            Assert.True(site.SpecifyAccount);
            Assert.Equal(SharePointVersion.SharePoint2010, site.Version);
            MappingFolderSettings mapping = Assert.Single(loaded.AllMappingFolders);
            Assert.Equal("Reports", mapping.MappingFolderName);
            Assert.Equal(SupportedListType.DocumentLibrary, mapping.ListType);
        }
    }
}
