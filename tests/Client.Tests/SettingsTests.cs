/*
 * Checks how connection settings survive a save and reload, and how the connection form stores the
 * address typed into it. The first test saves through the fixture's helper, then reads both the
 * raw file and the loaded object. EnterConnection opens SiteSettingsForm modally; a single timer
 * tick inside its modal loop fills the private text boxes found by Field, clicks a button and
 * closes the form. The returned SiteSettings therefore holds whatever that button wrote into it.
 */
using System.IO;
using System.Reflection;
using System.Web;
using System.Windows.Forms;
using ElriFen.OutlookIntegration.BL;
using ElriFen.OutlookIntegration.Model;
using ElriFen.OutlookIntegration.UI;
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
            // The raw file is read on its own so the password can be checked not to appear in it
            // as typed.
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

        /// <summary>Opens the connection form on a new connection, types the address and an account, and presses the named button.</summary>
        internal static SiteSettings EnterConnection(string url, string button = "okButton")
        {
            SiteSettings site = new SiteSettings();
            using (SiteSettingsForm form = new SiteSettingsForm(site))
            using (Timer timer = new Timer())
            {
                timer.Interval = 100;
                timer.Tick += delegate
                {
                    // Stopped first so the typing, click and close happen only once.
                    timer.Stop();
                    Field<TextBox>(form, "siteUrlTextBox").Text = url;
                    Field<RadioButton>(form, "specifyAccountRadioButton").Checked = true;
                    Field<TextBox>(form, "userNameTextBox").Text = "user";
                    Field<TextBox>(form, "passwordTextBox").Text = "secret";
                    Field<Button>(form, button).PerformClick();
                    form.Close();
                };
                timer.Start();
                form.ShowDialog();
            }
            return site;
        }

        internal static T Field<T>(object owner, string name)
        {
            // Throws NullReferenceException if the object's own type has no private instance field
            // with that name; private fields declared on base types are not found.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        [Fact]
        public void TheConnectionFormStoresSecureAndPlainAddressesWithTheirPathsWhole()
        {
            foreach (string url in new[] { "https://127.0.0.1:8443", "https://127.0.0.1:8443/sites/team", "http://127.0.0.1:8080/", "http://127.0.0.1:8080/sites/team" })
            {
                // Decoded before comparing; each URL must come back exactly, scheme, port, path
                // and trailing slash alike.
                Assert.Equal(url, HttpUtility.UrlDecode(EnterConnection(url).SiteUrl));
            }
        }
    }
}
