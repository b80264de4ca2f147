/*
 * Checks the ribbon against its own XML and callbacks. The explorer and read-window custom UI may
 * name only public instance methods of Ribbon, and must contain every control id the ribbon
 * handles. The dynamic mapping menus must list the saved mapping folders, each button wired to the
 * callback its menu needs. The attachment button must warn when there is nothing to copy. The
 * list-type image list must hold its icons.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using ElriFen.OutlookIntegration.UI;
using Xunit;

namespace ElriFen.OutlookIntegration.Tests
{
    [Collection("AddIn")]
    public class RibbonTests
    {
        [Fact]
        public void RibbonXmlNamesOnlyCallbacksTheRibbonHasAndEveryControlItHandles()
        {
            Ribbon ribbon = new Ribbon();
            XElement explorer = XElement.Parse(ribbon.GetCustomUI("Microsoft.Outlook.Explorer"));
            XElement readWindow = XElement.Parse(ribbon.GetCustomUI("Microsoft.Outlook.Mail.Read"));

            Assert.Equal("", ribbon.GetCustomUI("Microsoft.Outlook.Mail.Compose"));
            // Callbacks are the values of attributes whose names start with on or get, over both
            // documents and deduplicated; adding or removing one changes the count of six.
            string[] callbacks = explorer.DescendantsAndSelf().Concat(readWindow.DescendantsAndSelf()).SelectMany(e => e.Attributes())
                .Where(a => a.Name.LocalName.StartsWith("on") || a.Name.LocalName.StartsWith("get")).Select(a => a.Value).Distinct().ToArray();
            Assert.Equal(6, callbacks.Length);
            foreach (string callback in callbacks)
            {
                Assert.NotNull(typeof(Ribbon).GetMethod(callback, BindingFlags.Public | BindingFlags.Instance));
            }
            // Only elements with an id count; Superset requires every listed id to appear and
            // allows extra ids.
            string[] ids = explorer.Descendants().Concat(readWindow.Descendants()).Select(e => (string)e.Attribute("id")).Where(id => id != null).ToArray();
            Assert.Superset(new[] { "SettingsButton", "InfoButton", "LicenseButton", "CopyButton", "ContextMenuMove", "SyncMoveActiveFolderButtonMail",
                "SyncMoveActiveFolderButtonCalendar", "SyncItemsNowButton", "SyncMenu", "ContextMenuAttachmentCopy", "AttachmentCopyButton" }.ToHashSet(), ids.ToHashSet());
        }

        [Fact]
        public void MappingMenusCarryTheFolderNameInTheTagAndNameTheCallbackOfTheirPurpose()
        {
            // The address only has to be saved; the two mappings give each menu two entries, in
            // this order.
            Settings.Save("http://127.0.0.1:1/", "Reports", "Contracts");
            Ribbon ribbon = new Ribbon();

            foreach (var menu in new[] { Tuple.Create("CopyButton", "copyButton_Click"), Tuple.Create("ContextMenuMove", "moveButton_Click"),
                Tuple.Create("SyncMenu", "copyButton_Click"), Tuple.Create("ContextMenuAttachmentCopy", "attachmentButton_Click"),
                Tuple.Create("AttachmentCopyButton", "attachmentButton_Click") })
            {
                XElement content = XElement.Parse(ribbon.OIRibbon_GetMappingFolderList(new RibbonControl(menu.Item1)));
                Assert.Equal(XName.Get("menu", "http://schemas.microsoft.com/office/2009/07/customui"), content.Name);
                // Each tag is a braced GUID of 38 characters followed by the folder name, so
                // Substring(38) leaves the name, in saved order.
                Assert.Equal(new[] { "Reports", "Contracts" }, content.Elements().Select(b => ((string)b.Attribute("tag")).Substring(38)));
                Assert.All(content.Elements(), b => Assert.Equal(menu.Item2, (string)b.Attribute("onAction")));
            }
            // A control that is none of the mapping menus gets an empty menu element.
            Assert.Empty(XElement.Parse(ribbon.OIRibbon_GetMappingFolderList(new RibbonControl("InfoButton"))).Elements());
        }

        [Fact]
        public void TheAttachmentButtonWithNoAttachmentSelectedAndNoItemWindowOpenWarns()
        {
            Settings.Save(Settings.ClosedSite, "Reports");
            ThisAddIn addIn = new ThisAddIn();
            addIn.Application = new Microsoft.Office.Interop.Outlook.Application(null);
            // The click below goes to the same ribbon object the add-in returned to the caller.
            Ribbon ribbon = (Ribbon)addIn.RequestRibbonExtensibility();
            addIn.OnStartup();

            using (Dialogs dialogs = new Dialogs())
            {
                // The tag has the braced-GUID-plus-name shape the mapping menus give their
                // buttons, with a fresh GUID.
                ribbon.attachmentButton_Click(new RibbonControl("AttachmentCopyButton") { Tag = Guid.NewGuid().ToString("B") + "Reports" });
                // Exactly one message is shown while the Dialogs recorder is active.
                Assert.Equal(new[] { LabelResources.LabelText072() + ": " + LabelResources.LabelText071() }, dialogs.Seen);
            }
            addIn.OnShutdown();
        }

        [Fact]
        public void EveryListTypeIconTheSettingsBrowserLoadsIsEmbedded()
        {
            Assert.Equal(28, new ListTypeImageHelper().ImageList.Images.Count);
        }
    }
}
