/*
 * Drives the mapping-folder form and its list picker through their own modal loops. Drive shows a
 * form modally and runs the steps from a WinForms timer whose ticks fire inside that loop. It
 * moves to the next step only when the current one returns true, so a step can wait for a
 * background load by returning false. A step that opens another modal dialog posts the click with
 * BeginInvoke, so the tick returns and later ticks act inside the nested loop. Pick and
 * MetadataLoaded reach the forms' private controls through SettingsTests.Field. Both tests keep
 * the saved mapping and settings file as they found them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ElriFen.OutlookIntegration.BL;
using ElriFen.OutlookIntegration.Model;
using ElriFen.OutlookIntegration.UI;
using ElriFen.Tests.Host;
using ElriFen.WS.Wrapper.Model;
using Xunit;

namespace ElriFen.OutlookIntegration.Tests
{
    /// <summary>The mapping-folder form and its library picker, driven as the user clicks through them.</summary>
    [Collection("AddIn")]
    public class MappingFolderTests : IClassFixture<HostFixture>
    {
        private readonly HostFixture host;

        public MappingFolderTests(HostFixture host)
        {
            this.host = host;
        }

        /// <summary>
        /// Shows the form with show; every 100 ms runs the current step on the UI thread until it returns true, then the
        /// next. A step that opens a dialog does so by BeginInvoke. After a minute every window still open is closed.
        /// </summary>
        private static void Drive(Action show, params Func<bool>[] steps)
        {
            int step = 0;
            Stopwatch waited = Stopwatch.StartNew();
            using (Timer timer = new Timer())
            {
                timer.Interval = 100;
                timer.Tick += delegate
                {
                    // A step is called on every tick until it returns true; once all have
                    // succeeded, ticks only watch the clock.
                    if (step < steps.Length && steps[step]())
                    {
                        step++;
                    }
                    // After 60 seconds every open modal form is closed newest first, so nested
                    // dialogs close before their owners; this repeats on every tick after that,
                    // and the step count assertion then fails.
                    if (waited.Elapsed.TotalSeconds > 60)
                    {
                        foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).Reverse().ToArray())
                        {
                            form.Close();
                        }
                    }
                };
                timer.Start();
                show();
            }
            // Every step must have succeeded before the shown form closed.
            Assert.Equal(steps.Length, step);
        }

        private static SPListSelectionForm Picker()
        {
            // Gives null until a picker is shown and again once it is no longer visible.
            return Application.OpenForms.OfType<SPListSelectionForm>().FirstOrDefault(f => f.Visible);
        }

        /// <summary>
        /// Selects the list under the picker's root and presses its OK button. The picker lists no list in this build (the
        /// list types it knows are hidden strings), so the list's node is put under the root as an expand builds it.
        /// </summary>
        private static bool Pick(int root, string listId)
        {
            SPListSelectionForm picker = Picker();
            if (picker == null)
            {
                // False makes Drive try again on the next tick, until the picker opened by
                // BeginInvoke is on screen.
                return false;
            }
            TreeNode web = SettingsTests.Field<TreeView>(picker, "treeView1").Nodes[root];
            TreeNodeData data = (TreeNodeData)web.Tag;
            // The list is fetched over the root node's connection and its node is tagged like an
            // expanded one, so the picker treats it as a real list of that connection.
            WSList list = new ListHelper().GetList(data.Connection, listId);
            TreeNode node = new TreeNode(list.Title);
            node.Tag = new TreeNodeData() { NodeType = TreeNodeType.List, Connection = data.Connection, SiteInfo = data.SiteInfo, ListInfo = list };
            web.Nodes.Add(node);
            SettingsTests.Field<TreeView>(picker, "treeView1").SelectedNode = node;
            SettingsTests.Field<Button>(picker, "button0").PerformClick();
            return true;
        }

        private static bool MetadataLoaded(MappingFolderSettingsForm form)
        {
            MetadataMappingControl metadata = SettingsTests.Field<MetadataMappingControl>(form, "metadataMappingControl1");
            // True only while the form is shown, no picker is open and the metadata control's
            // background loader is idle; this holds both after the form first opens and after a
            // pick reloads the metadata.
            return form.Visible && Picker() == null && !SettingsTests.Field<BackgroundWorker>(metadata, "metadataLoader").IsBusy;
        }

        [Fact]
        public void BrowsingALibraryOnAnotherConnectionShowsItsContentTypesAndClosingTheWindowKeepsTheOldDestination()
        {
            OutlookIntegrationSettings settings = Settings.Save(Settings.ClosedSite, "Reports");
            // The host connection is added second, so Pick(1, ...) picks from the root at index 1,
            // on another connection than the mapping's closed site.
            settings.SiteConnections.Add(UploadSetup.HostConnection(host));
            MappingFolderSettings mapping = settings.SiteConnections[0].MappingFolders[0];
            string title = "Picked " + Guid.NewGuid().ToString("N");
            string listId = host.AddList(host.Url, title, 101);
            string[] contentTypes = null;

            using (MappingFolderSettingsForm form = new MappingFolderSettingsForm(mapping))
            {
                form.SiteConnections = settings.SiteConnections;
                Drive(delegate { form.ShowDialog(); },
                    delegate
                    {
                        if (!MetadataLoaded(form))
                        {
                            return false;
                        }
                        // Posted with BeginInvoke so this tick returns before the picker's modal
                        // loop starts; a direct click would block inside the tick until the picker
                        // closed.
                        form.BeginInvoke((MethodInvoker)SettingsTests.Field<Button>(form, "btnBrowseFolder").PerformClick);
                        return true;
                    },
                    delegate { return Pick(1, listId); },
                    delegate
                    {
                        if (!MetadataLoaded(form))
                        {
                            return false;
                        }
                        MetadataMappingControl metadata = SettingsTests.Field<MetadataMappingControl>(form, "metadataMappingControl1");
                        contentTypes = SettingsTests.Field<ComboBox>(metadata, "comboBoxContentType").Items.Cast<object>().Select(o => o.ToString()).ToArray();
                        // The title bar's close button.
                        form.Close();
                        return true;
                    });
            }

            // Content types were read from the picked library before the form closed.
            Assert.NotEmpty(contentTypes);
            // Closing without OK leaves the mapping's name, list and web address as they were
            // saved on the closed site.
            Assert.Equal("Reports", mapping.MappingFolderName);
            Assert.Equal("Shared Documents", mapping.ListName);
            Assert.Equal(Settings.ClosedSite, mapping.WebUrl);
        }

        [Fact]
        public void ExpandingAConnectionWhoseVersionIsUnknownWhenTheSettingsCannotBeSavedShowsTheErrorInItsRow()
        {
            SiteSettings site = Settings.Save(Settings.ClosedSite).SiteConnections[0];
            // Changed only in memory, not saved, so the picker starts with an unknown version for
            // this connection.
            site.Version = SharePointVersion.Unknown;
            string file = new ConfigurationLogic().ConfigFilePath;
            string saved = File.ReadAllText(file);
            // The settings file is replaced by a directory at the same path, so any attempt to
            // write the settings fails while the picker runs.
            File.Delete(file);
            Directory.CreateDirectory(file);
            TreeNode row = null;
            try
            {
                using (SPListSelectionForm picker = new SPListSelectionForm(new List<SiteSettings> { site }))
                {
                    TreeNode root = null;
                    Drive(delegate { picker.ShowDialog(); },
                        delegate
                        {
                            root = SettingsTests.Field<TreeView>(picker, "treeView1").Nodes[0];
                            root.Expand();
                            return true;
                        },
                        delegate
                        {
                            // Waits until the picker's service worker is idle and the first child
                            // row is no longer the loading placeholder.
                            if (picker.ServiceCaller.IsBusy || ((TreeNodeData)root.FirstNode.Tag).NodeType == TreeNodeType.loading)
                            {
                                return false;
                            }
                            row = root.FirstNode;
                            picker.Close();
                            return true;
                        });
                }
            }
            finally
            {
                // Restores the file, so later tests, which share the settings folder, can read and
                // save settings again.
                Directory.Delete(file);
                File.WriteAllText(file, saved);
            }

            // The failure shows in the connection's first child row, marked Invalid and drawn in
            // red.
            Assert.Equal(TreeNodeType.Invalid, ((TreeNodeData)row.Tag).NodeType);
            Assert.Equal(System.Drawing.Color.Red, row.ForeColor);
        }
    }
}
