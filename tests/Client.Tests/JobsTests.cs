/*
 * Opens the add-in's modal dialogs the way Outlook's menu and ribbon would, and inspects them.
 * Dialog starts a WinForms timer before calling open, because open blocks in the modal loop. The
 * timer's ticks run inside that loop: a tick finds the newest modal form, records its type and
 * every nested control's Text by Name, and closes it, which lets open return. Start saves one
 * mapping on the closed loopback site and runs the add-in's start-up against an Outlook
 * application object reporting the given version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ElriFen.OutlookIntegration.UI;
using Microsoft.Office.Core;
using Xunit;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace ElriFen.OutlookIntegration.Tests
{
    /// <summary>The add-in's dialogs, opened as the user opens them.</summary>
    [Collection("AddIn")]
    public class JobsTests
    {
        /// <summary>Runs open, which shows a modal dialog; gives the dialog's type and its controls' texts by name, and closes it.</summary>
        private static KeyValuePair<Type, Dictionary<string, string>> Dialog(Action open)
        {
            KeyValuePair<Type, Dictionary<string, string>> shown = new KeyValuePair<Type, Dictionary<string, string>>();
            using (Timer timer = new Timer())
            {
                timer.Interval = 100;
                timer.Tick += delegate
                {
                    // LastOrDefault picks the most recently opened modal form; while none is shown
                    // the tick does nothing and the timer fires again 100 ms later.
                    Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                    if (form != null)
                    {
                        // Stopped before anything else so a later tick cannot read or close a
                        // second form while this one closes.
                        timer.Stop();
                        Dictionary<string, string> texts = new Dictionary<string, string>();
                        foreach (Control control in Descendants(form))
                        {
                            // Indexer assignment, not Add, so controls sharing a Name keep the
                            // last one's text instead of throwing.
                            texts[control.Name] = control.Text;
                        }
                        shown = new KeyValuePair<Type, Dictionary<string, string>>(form.GetType(), texts);
                        form.Close();
                    }
                };
                timer.Start();
                open();
            }
            // If open showed no modal form, shown is still the default pair, with a null Key and a
            // null Value.
            return shown;
        }

        private static IEnumerable<Control> Descendants(Control parent)
        {
            // Depth first: each control comes before its children, through every level of nesting.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }

        private static ThisAddIn Start(string version)
        {
            Settings.Save(Settings.ClosedSite, "Reports");
            ThisAddIn addIn = new ThisAddIn();
            addIn.Application = new Outlook.Application(null);
            addIn.Application.Version = version;
            addIn.RequestRibbonExtensibility();
            addIn.OnStartup();
            return addIn;
        }

        [Fact]
        public void Outlook2007MenuOpensTheSettingsTheLicenceAndTheAboutDialog()
        {
            // With version 12 the dialogs are reached through the command-bar menu found under
            // StringResource092's caption; the About test below uses version 14 and the ribbon
            // callback instead.
            ThisAddIn addIn = Start("12.0.0.0");
            CommandBarPopup menu = (CommandBarPopup)addIn.Application.ActiveExplorer().CommandBars.ActiveMenuBar.Controls[StringResources.StringResource092()];

            // Select is lazy, so Assert.Equal enumerates it and the three dialogs open one after
            // another, in caption order, during the comparison.
            Assert.Equal(new[] { typeof(OISettingsForm), typeof(LicenseForm), typeof(AboutInfoForm) },
                new[] { "Settings...", "Licence...", "About..." }.Select(caption => Dialog(menu.Controls[caption].Execute).Key));
            addIn.OnShutdown();
        }

        [Fact]
        public void AboutShowsTheProductItsVersionAndTheWebSiteLink()
        {
            ThisAddIn addIn = Start("14.0.0.0");

            Dictionary<string, string> about = Dialog(delegate { new Ribbon().OIRibbonButtonAbout_Click(new RibbonControl("InfoButton")); }).Value;

            Assert.StartsWith(PluginIdentity.ProductName + " (", about["lblSolutionName"]);
            Assert.Equal("Version 2.1.510.0", about["lblVersion"]);
            Assert.Equal("Web site", about["linkCoCWebsite"]);
            addIn.OnShutdown();
        }

        [Fact]
        public void ClientDetailsShowThisComputersNameAndTheClientCodeTheLicenceIsAskedFor()
        {
            ClientInfoForm form = new ClientInfoForm();
            form.ClientInfo = ClientContext.Current.ClientInfo;

            Dictionary<string, string> details = Dialog(delegate { form.ShowDialog(); }).Value;

            Assert.Equal(System.Net.Dns.GetHostName(), details["tbComputerName"]);
            // The alias box shows the client code, in the same 40-character lowercase hex form the
            // licence tests check, and equal to the code ClientInfo carries.
            Assert.Matches("^[0-9a-f]{40}$", details["tbAliasName"]);
            Assert.Equal(ClientContext.Current.ClientInfo.ClientCode, details["tbAliasName"]);
        }
    }
}
