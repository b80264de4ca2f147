/*
 * Starts the add-in the way Outlook does, against an Application object built in this process, and
 * checks what startup and later refreshes leave behind. Startup builds the add-in's own store with
 * one root folder per distinct mapping name, writes the new folders' entry ids back into the
 * settings file, applies edits from the settings form, and gives command-bar menus instead of a
 * ribbon for version 12. Each test saves its settings through Settings.Save first. It then calls
 * RequestRibbonExtensibility before OnStartup, and ends with OnShutdown.
 */
using System.IO;
using System.Linq;
using ElriFen.OutlookIntegration.BL;
using ElriFen.OutlookIntegration.Model;
using ElriFen.OutlookIntegration.UI;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Xunit;

namespace ElriFen.OutlookIntegration.Tests
{
    /// <summary>
    /// xUnit runs the classes of one collection one after another, so these tests never share the
    /// settings file on disk or the add-in returned by OfficeIntegration.GetAddIn with a test of
    /// another class in the collection.
    /// </summary>
    [Collection("AddIn")]
    public class StartupTests
    {
        [Fact]
        public void StartupBuildsTheStoreAndOneFolderPerSavedMappingAndPersistsItsEntryId()
        {
            // Two mappings with different names under one connection to Settings.ClosedSite, so
            // startup has two folders to make.
            Settings.Save(Settings.ClosedSite, "Reports", "Contracts");
            Application outlook = new Application(null);
            ThisAddIn addIn = new ThisAddIn();
            addIn.Application = outlook;

            // The ribbon is requested before OnStartup, in the order Outlook calls them.
            // Ribbon_Load then gets a RibbonUI whose Invalidated counter is read after the
            // refresh.
            IRibbonExtensibility ribbon = addIn.RequestRibbonExtensibility();
            addIn.OnStartup();
            RibbonUI ribbonUI = new RibbonUI();
            ((Ribbon)ribbon).Ribbon_Load(ribbonUI);

            Assert.Same(addIn, OfficeIntegration.GetAddIn());
            // Exactly one store of the session has the add-in's store path. Single throws if
            // startup added none or added it twice.
            Store store = outlook.Session.Stores.Cast<Store>().Single(s => s.FilePath == OIFolderManager.StorePath);
            Assert.True(File.Exists(OIFolderManager.StorePath));
            MAPIFolder root = store.GetRootFolder();
            // The store root also holds Deleted Items, which is filtered out. Sorting the names
            // makes the check independent of the order in which the folders were created.
            Assert.Equal(new[] { "Contracts", "Reports" }, root.Folders.Cast<MAPIFolder>().Select(f => f.Name).Where(n => n != "Deleted Items").OrderBy(n => n));
            Assert.True(addIn.UIComponentManager.FolderComponent.DoesFolderExist("reports"));
            // The new folders' entry ids are written back to the settings file.
            OutlookIntegrationSettings saved = new ConfigurationLogic().LoadSettings();
            foreach (MappingFolderSettings mapping in saved.AllMappingFolders)
            {
                // Each mapping is matched to its folder by name, so a mapping with the wrong
                // folder's entry id fails here.
                Assert.Equal(root.Folders[mapping.MappingFolderName].EntryID, mapping.MapiFolderEntryID);
            }

            // A later refresh (as after the settings form) reuses the folders and invalidates the ribbon.
            addIn.UIComponentManager.RefreshUI();
            // Three is the two mapping folders plus Deleted Items, so the refresh created no new
            // folder.
            Assert.Equal(3, root.Folders.Count);
            // The refresh invalidated the RibbonUI handed to Ribbon_Load exactly once.
            Assert.Equal(1, ribbonUI.Invalidated);
            addIn.OnShutdown();
        }

        [Fact]
        public void TwoNewMappingsOfOneNameGetOneFolderAndTheFirstsEntryIdIsPersisted()
        {
            // Two mappings with the same name, Reports.
            Settings.Save(Settings.ClosedSite, "Reports", "Reports");
            Application outlook = new Application(null);
            ThisAddIn addIn = new ThisAddIn();
            addIn.Application = outlook;
            addIn.RequestRibbonExtensibility();

            addIn.OnStartup();

            MAPIFolder root = outlook.Session.Stores.Cast<Store>().Single(s => s.FilePath == OIFolderManager.StorePath).GetRootFolder();
            OutlookIntegrationSettings saved = new ConfigurationLogic().LoadSettings();
            // One folder serves both mappings, but only the first mapping gets its entry id; the
            // second keeps null.
            Assert.Equal(new[] { root.Folders["Reports"].EntryID, null }, saved.AllMappingFolders.Select(m => m.MapiFolderEntryID));
            addIn.OnShutdown();
        }

        [Fact]
        public void SavingTheSettingsFormsMappingsCreatesTheNewMappingsFolderAndDeletesTheRemovedOnes()
        {
            Settings.Save(Settings.ClosedSite, "Reports");
            Application outlook = new Application(null);
            ThisAddIn addIn = new ThisAddIn();
            addIn.Application = outlook;
            addIn.RequestRibbonExtensibility();
            addIn.OnStartup();
            MAPIFolder root = outlook.Session.Stores.Cast<Store>().Single(s => s.FilePath == OIFolderManager.StorePath).GetRootFolder();
            string reportsId = root.Folders["Reports"].EntryID;

            // The settings form edits its own copy, then validates the mapping folders before saving it.
            OutlookIntegrationSettings edited = new ConfigurationLogic().LoadSettings();
            // Only this loaded copy changes: Reports is removed, and a Contracts document-library
            // mapping is added to the first connection.
            edited.RemoveMappingFolder(edited.AllMappingFolders[0]);
            MappingFolderSettings contracts = new MappingFolderSettings();
            contracts.MappingFolderName = "Contracts";
            contracts.ListType = SupportedListType.DocumentLibrary;
            edited.SiteConnections[0].MappingFolders.Add(contracts);

            // ValidateMappingFolders works on the edited copy. It creates the Contracts folder,
            // writes that folder's entry id into the mapping object passed in, and removes the
            // folder whose entry id was read before the edit.
            Assert.True(addIn.UIComponentManager.FolderComponent.ValidateMappingFolders(edited));
            Assert.Equal(root.Folders["Contracts"].EntryID, contracts.MapiFolderEntryID);
            Assert.DoesNotContain(root.Folders.Cast<MAPIFolder>(), f => f.EntryID == reportsId);
            addIn.OnShutdown();
        }

        [Fact]
        public void Outlook2007GetsCommandBarMenusWithOneCopyAndOneMoveButtonPerMappingInsteadOfARibbon()
        {
            Settings.Save(Settings.ClosedSite, "Reports");
            Application outlook = new Application(null);
            outlook.Version = "12.0.0.0";
            ThisAddIn addIn = new ThisAddIn();
            addIn.Application = outlook;

            // For this version the add-in gives no ribbon at all.
            Assert.Null(addIn.RequestRibbonExtensibility());
            addIn.OnStartup();

            // The add-in's menu is found on the active menu bar by the caption from
            // StringResource092. In each submenu, the button at index 1 (Office control
            // collections start at 1) carries the mapping name as its Parameter.
            CommandBarPopup menu = (CommandBarPopup)outlook.ActiveExplorer().CommandBars.ActiveMenuBar.Controls[StringResources.StringResource092()];
            foreach (string submenu in new[] { "Copy to", "Move to" })
            {
                CommandBarButton button = (CommandBarButton)((CommandBarPopup)menu.Controls[submenu]).Controls[1];
                Assert.Equal("Reports", button.Parameter);
            }
            // Five controls in the add-in's menu for a single mapping.
            Assert.Equal(5, menu.Controls.Count);
            // A refresh rebuilds the menu instead of adding a second one.
            addIn.UIComponentManager.RefreshUI();
            // Counting top-level controls by caption shows the refresh replaced the menu rather
            // than adding a second one.
            Assert.Equal(1, outlook.ActiveExplorer().CommandBars.ActiveMenuBar.Controls.Cast<CommandBarControl>().Count(c => c.Caption == StringResources.StringResource092()));
            addIn.OnShutdown();
        }
    }
}
