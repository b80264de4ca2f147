/*
 * Uploads mails, attachments and other Outlook items to the SharePoint host of HostFixture and
 * checks the results on both sides. UploadSetup builds the Inbox, the connection and the mappings.
 * Dialogs answers or closes the windows the code opens while it works. Most tests call UploadLogic
 * directly through UploadSetup.Upload; the ribbon, menu and folder-drop tests start uploads
 * through the add-in instead. Results are read back with Lists SOAP calls and downloads from the
 * host, and by checking which items remain in the Inbox or reach Deleted Items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ElriFen.OutlookIntegration.BL;
using ElriFen.OutlookIntegration.Model;
using ElriFen.OutlookIntegration.UI;
using ElriFen.Tests.Host;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Xunit;

namespace ElriFen.OutlookIntegration.Tests
{
    /// <summary>
    /// Uploads from the Outlook stand-in to the SharePoint stand-in host. The licence stand-in refuses every upload
    /// the add-in starts; the jobs behind that check run UploadLogic with the data OIUtility.BuildUploadData makes.
    /// </summary>
    [Collection("AddIn")]
    public class UploadTests : IClassFixture<HostFixture>
    {
        /// <summary>
        /// One HostFixture serves every test of the class, so lists created by one test remain for
        /// the next. Each test therefore uses list titles of its own.
        /// </summary>
        private readonly HostFixture host;

        /// <summary>
        /// xUnit passes in the class fixture it created for IClassFixture&lt;HostFixture&gt;.
        /// </summary>
        public UploadTests(HostFixture host)
        {
            this.host = host;
        }

        [Fact]
        public void UploadsFromTheRibbonAndThe2007MenuAreRefusedByTheLicenceCheckWithTheClientStatusMessage()
        {
            // The five entry points are ribbon copy, ribbon move, the attachment context menu, and
            // the two Outlook 2007 submenus. Each ribbon control's Tag is a braced GUID followed
            // by the mapping name Refused.
            List<Action<UploadSetup, Ribbon>> starts = new List<Action<UploadSetup, Ribbon>>
            {
                (setup, ribbon) => ribbon.copyButton_Click(new RibbonControl("CopyButton") { Tag = Guid.NewGuid().ToString("B") + "Refused" }),
                (setup, ribbon) => ribbon.moveButton_Click(new RibbonControl("ContextMenuMove") { Tag = Guid.NewGuid().ToString("B") + "Refused" }),
                (setup, ribbon) => ribbon.attachmentButton_Click(new RibbonControl("ContextMenuAttachmentCopy")
                {
                    Tag = Guid.NewGuid().ToString("B") + "Refused",
                    Context = new AttachmentSelection(((MailItem)setup.InboxItems()[0]).Attachments[1])
                }),
                (setup, ribbon) => Submenu(setup, "Copy to").Execute(),
                (setup, ribbon) => Submenu(setup, "Move to").Execute(),
            };
            // Each entry point gets a fresh setup, mailbox and started add-in, so a refusal in one
            // run cannot affect the next.
            for (int i = 0; i < starts.Count; i++)
            {
                UploadSetup setup = new UploadSetup(host, UploadSetup.Mail("Quarterly report", "", "report.txt", "Revenue up."));
                // The first three entry points are ribbon ones and need version 14. The last two
                // use the command-bar menus built for version 12.
                setup.Outlook.Version = i < 3 ? "14.0.0.0" : "12.0.0.0";
                // The host lists are Refused0 to Refused4, so each run checks its own list. The
                // mapping name is always Refused, matching the Tag and the menu button.
                setup.Map("Refused" + i, 101, SupportedListType.DocumentLibrary, FileFormat.TXT).MappingFolderName = "Refused";
                Ribbon ribbon = setup.Start();
                // The selected mail is the item the ribbon and menu handlers take from the
                // explorer.
                setup.Outlook.ActiveExplorer().AddToSelection(setup.InboxItems()[0]);
                using (Dialogs dialogs = new Dialogs())
                {
                    starts[i](setup, ribbon);
                    // Exactly one window must be answered. Its recorded "title: message" text is
                    // split back into title and message.
                    string[] shown = dialogs.WaitFor(1).Single().Split(new[] { ": " }, StringSplitOptions.None);

                    Assert.Equal(LabelResources.LabelText065(), shown[0]);
                    // The refusal text may be any of five label texts, so the test accepts each
                    // one.
                    Assert.Contains(shown[1], new[] { LabelResources.LabelText060(), LabelResources.LabelText061(), LabelResources.LabelText062(),
                        LabelResources.LabelText063(), LabelResources.LabelText064() });
                }
                // The refused upload wrote nothing to the list, and even the move left the mail in
                // the Inbox.
                Assert.Empty(setup.Rows("Refused" + i));
                Assert.Single(setup.InboxItems());
                setup.AddIn.OnShutdown();
            }
        }

        /// <summary>
        /// Returns the first button (index 1) of the named submenu under the add-in's menu; it is
        /// the mapping's button.
        /// </summary>
        private static CommandBarButton Submenu(UploadSetup setup, string submenu)
        {
            CommandBarPopup menu = (CommandBarPopup)setup.Outlook.ActiveExplorer().CommandBars.ActiveMenuBar.Controls[StringResources.StringResource092()];
            return (CommandBarButton)((CommandBarPopup)menu.Controls[submenu]).Controls[1];
        }

        [Fact]
        public void CopyAndMoveToADocumentLibraryFailOnTheHiddenSeparatorOfTheFileUrlAndKeepTheMail()
        {
            UploadSetup setup = new UploadSetup(host, UploadSetup.Mail("Quarterly report", "", "report.txt", "Revenue up."), UploadSetup.Mail("Plain note"));
            MappingFolderSettings library = setup.Map("Reports", 101, SupportedListType.DocumentLibrary, FileFormat.TXT);
            // With RemoveSourceMail set, finding both mails in the Inbox afterwards shows a failed
            // move keeps its source.
            library.RemoveSourceMail = true;

            // The file URL is "{folder}-565555793{file}": the Copy service finds no such folder.
            UploadLogic move = setup.Upload(library, setup.InboxItems().ToArray());

            Assert.True(move.HasUploadError);
            // TXT uploads are named after the subject plus ".txt", in Inbox order.
            Assert.Equal(new[] { "Quarterly report.txt", "Plain note.txt" }, move.UploadResults.Select(r => r.ItemName));
            Assert.All(move.UploadResults, r => Assert.Equal(UploadFailedReason.DestinationInvalid, r.FailedReason));
            Assert.All(move.UploadResults, r => Assert.Equal("The destination folder does not exist.", r.ErrorMessage));
            Assert.Empty(setup.Rows("Reports"));
            Assert.Equal(2, setup.InboxItems().Count);

            // A mail saved as MSG without its attachments is opened through a namespace whose type is hidden: refused
            // as a local file that cannot be saved.
            library.UploadFileFormat = FileFormat.MSG;
            library.IncludeAttachment = false;
            // InboxItems()[1] is the "Plain note" mail, which has no attachments.
            UploadResult msg = Assert.Single(setup.Upload(library, setup.InboxItems()[1]).UploadResults);

            Assert.Equal(UploadFailedReason.CannotSaveLocalFile, msg.FailedReason);
            Assert.Equal(LocalizedStrings.GetResourceText13(), msg.ErrorMessage);
            // The error detail carries this number; the test only checks that it is there.
            Assert.Contains("-565552943", msg.ErrorDetail);
            // The failed MSG upload also leaves both mails where they were.
            Assert.Equal(2, setup.InboxItems().Count);
        }

        [Fact]
        public void WebDAVUploadsAndDestinationChecksInARowReleaseTheirConnections()
        {
            // No mails are needed; the file is written straight to the library.
            UploadSetup setup = new UploadSetup(host);
            MappingFolderSettings library = setup.Map("Put", 101, SupportedListType.DocumentLibrary, FileFormat.TXT);
            string file = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(file, "The text.");

            // A connection left held by an answer makes the next requests to the host wait for ever.
            System.Threading.Tasks.Task<string> run = System.Threading.Tasks.Task.Run(delegate
            {
                UploadResult check = new UploadResult { Success = true };
                // Three destination checks in a row share one result object, so check.Success
                // reflects all three.
                for (int i = 0; i < 3; i++)
                {
                    DAVHelper.DoesDestinationExist(library.FolderFullUrl, check, host.Admin);
                }
                // The three uploads use distinct file names. Each returns a status string, and the
                // statuses are joined with the final check.Success.
                return string.Join(" ", Enumerable.Range(0, 3).Select(i => DAVHelper.UploadFile(library.FolderFullUrl + "/Note" + i + ".txt", file, host.Admin))) + " " + check.Success;
            });

            // The 30 second limit turns a blocked request into a test failure instead of a hang.
            Assert.True(run.Wait(30000));
            Assert.Equal("success success success True", run.Result);
            // Downloading the last file proves the content arrived, not just a success status.
            Assert.Equal("The text.", Encoding.UTF8.GetString(host.Download(library.FolderFullUrl + "/Note2.txt")));
        }

        [Fact]
        public void AnExistingFileNameAsksToOverrideRenameOrCancelOnceForAllWhenAskedTo()
        {
            // Both mails have the same subject, so both uploads want the file name "Plain
            // note.txt".
            UploadSetup setup = new UploadSetup(host, UploadSetup.Mail("Plain note"), UploadSetup.Mail("Plain note"));
            MappingFolderSettings library = setup.Map("Notes", 101, SupportedListType.DocumentLibrary, FileFormat.TXT);
            // Putting a file of that name first makes the upload hit the name-clash prompt.
            host.Put(library.FolderFullUrl + "/Plain note.txt", Encoding.UTF8.GetBytes("old"));
            object first = setup.InboxItems()[0];

            // Dialogs clicks btnOverride. The prompt is recorded as "File exists: " because only
            // message boxes expose their text.
            using (Dialogs dialogs = new Dialogs("btnOverride"))
            {
                // The same name: still the hidden separator's failure.
                UploadResult result = Assert.Single(setup.Upload(library, first).UploadResults);
                Assert.Equal("Plain note.txt", result.ItemName);
                Assert.Equal(UploadFailedReason.DestinationInvalid, result.FailedReason);
                Assert.Equal(new[] { "File exists: " }, dialogs.Seen);
            }
            using (Dialogs dialogs = new Dialogs("btnChangeName"))
            {
                UploadResult result = Assert.Single(setup.Upload(library, first).UploadResults);
                // Renaming inserts "(2)" before the extension.
                Assert.Equal("Plain note(2).txt", result.ItemName);
                Assert.Equal(UploadFailedReason.DestinationInvalid, result.FailedReason);
            }
            using (Dialogs dialogs = new Dialogs("btnCancel"))
            {
                // Nothing is uploaded.
                UploadResult result = Assert.Single(setup.Upload(library, first).UploadResults);
                Assert.False(result.Success);
                // Cancelling gives an unsuccessful result with resource text 17 as its message.
                Assert.Equal(LocalizedStrings.GetResourceText17(), result.ErrorMessage);
            }
            // Ticking ckApplyToAll answers the prompt once for both mails, so both take the
            // renamed name and only one window is seen.
            using (Dialogs dialogs = new Dialogs("btnChangeName", true))
            {
                UploadLogic both = setup.Upload(library, setup.InboxItems().ToArray());
                Assert.Equal(new[] { "Plain note(2).txt", "Plain note(2).txt" }, both.UploadResults.Select(r => r.ItemName));
                Assert.Single(dialogs.Seen);
            }
            // No option overwrote the existing file, and the library still has only that one row.
            Assert.Equal("old", Encoding.UTF8.GetString(host.Download(library.FolderFullUrl + "/Plain note.txt")));
            Assert.Single(setup.Rows("Notes"));
        }

        [Fact]
        public void MoveToAnItemListAddsAnItemWithTheMappedFieldsAndTheMailAsAttachmentAndRemovesTheMail()
        {
            UploadSetup setup = new UploadSetup(host, UploadSetup.Mail("Quarterly report", "", "report.txt", "Revenue up."));
            // Template 100 is a custom list. The MSG is stored as an attachment of the new item.
            MappingFolderSettings list = setup.Map("Mails", 100, SupportedListType.CustomList, FileFormat.MSG);
            list.RemoveSourceMail = true;
            list.MailMatadataMapping = new MatadataMapping();
            list.MailMatadataMapping.FieldMapping.Add(new FieldMappingPair { ItemProperty = OutlookItemProperty.To, InternalName = "Title", ValueType = FieldValueType.Text });
            MailItem mail = (MailItem)setup.InboxItems()[0];

            UploadLogic move = setup.Upload(list, mail);

            Assert.False(move.HasUploadError);
            XmlElement row = Assert.Single(setup.Rows("Mails"));
            Assert.Equal("Team", row.GetAttribute("ows_Title"));
            // The new item has exactly one attachment, the mail saved under its subject with
            // ".msg".
            string attachment = Assert.Single(setup.Attachments("Mails", row.GetAttribute("ows_ID")));
            Assert.EndsWith("/Quarterly report.msg", attachment);
            // Opening the stored MSG shows it kept the subject and the mail's own attachment,
            // since IncludeAttachment is true.
            MailItem stored = (MailItem)setup.Open(attachment);
            Assert.Equal("Quarterly report", stored.Subject);
            Assert.Equal("report.txt", stored.Attachments[1].FileName);
            Assert.Empty(setup.InboxItems());
            // Moving keeps the same MailItem object and places it in Deleted Items.
            Assert.Same(mail, setup.DeletedItems.Items.Cast<object>().Single());
        }

        [Fact]
        public void AnItemListUploadWithTheSubjectMappedFailsAtTheExistenceQueryMadeOfHiddenStrings()
        {
            UploadSetup setup = new UploadSetup(host, UploadSetup.Mail("Quarterly report"));
            MappingFolderSettings list = setup.Map("Subjects", 100, SupportedListType.CustomList, FileFormat.TXT);
            list.RemoveSourceMail = true;
            list.MailMatadataMapping = new MatadataMapping();
            // Subject mapped to Title, unlike To above.
            list.MailMatadataMapping.FieldMapping.Add(new FieldMappingPair { ItemProperty = OutlookItemProperty.Subject, InternalName = "Title", ValueType = FieldValueType.Text });

            UploadResult result = Assert.Single(setup.Upload(list, setup.InboxItems()[0]).UploadResults);

            // The failure is classed Unknown. The list stays empty and the mail stays in the
            // Inbox, although RemoveSourceMail is set.
            Assert.Equal(UploadFailedReason.Unknown, result.FailedReason);
            Assert.Empty(setup.Rows("Subjects"));
            Assert.Single(setup.InboxItems());
        }

        [Fact]
        public void SelectedAttachmentsUploadUnderTheirFileNames()
        {
            UploadSetup setup = new UploadSetup(host, UploadSetup.Mail("Quarterly report", "", "report.txt", "Revenue up.", "costs.txt", "Costs flat."));
            MappingFolderSettings list = setup.Map("Files", 100, SupportedListType.CustomList, FileFormat.MSG);
            // Both attachments of the one mail; Outlook attachment indices start at 1.
            Attachments attachments = ((MailItem)setup.InboxItems()[0]).Attachments;

            Assert.False(setup.Upload(list, attachments[1], attachments[2]).HasUploadError);

            // Each attachment becomes its own list item with one attachment, listed in upload
            // order.
            List<string> stored = setup.Rows("Files").Select(r => Assert.Single(setup.Attachments("Files", r.GetAttribute("ows_ID")))).ToList();
            Assert.Equal(2, stored.Count);
            Assert.EndsWith("/report.txt", stored[0]);
            Assert.Equal("Revenue up.", Encoding.UTF8.GetString(host.Download(stored[0])).Trim());
            Assert.EndsWith("/costs.txt", stored[1]);
            // Uploading attachments leaves them on the mail.
            Assert.Equal(2, attachments.Count);
        }

        [Fact]
        public void AMailDroppedIntoAMappingFolderIsRefusedByTheLicenceCheckAndStaysInTheFolder()
        {
            UploadSetup setup = new UploadSetup(host, UploadSetup.Mail("Quarterly report"));
            setup.Map("Dropped", 100, SupportedListType.CustomList, FileFormat.TXT);
            // Start saves the settings and starts the add-in, which creates the mapping folder and
            // records its entry id in ClientContext.
            setup.Start();
            MAPIFolder folder = setup.Outlook.Session.GetFolderFromID(ClientContext.Current.OISettings.AllMappingFolders[0].MapiFolderEntryID);
            MailItem mail = (MailItem)setup.InboxItems()[0];

            using (Dialogs dialogs = new Dialogs())
            {
                // The drop into the mapping folder triggers the refusal. The listener then takes
                // the mail a second time, so WaitFor waits for two windows before the mail is
                // moved back.
                mail.Move(folder);
                // The listener takes the mail again once the refusal is closed.
                List<string> shown = dialogs.WaitFor(2);
                mail.Move(setup.Inbox);

                Assert.StartsWith(LabelResources.LabelText065() + ": ", shown[0]);
                Assert.Equal(shown[0], shown[1]);
            }
            // Neither refusal deleted the mail or added a list item.
            Assert.Empty(setup.DeletedItems.Items);
            Assert.Empty(setup.Rows("Dropped"));
            setup.AddIn.OnShutdown();
        }

        [Fact]
        public void TheUploadFormOffersTheListsFoldersAndUploadsIntoTheOneChosen()
        {
            UploadSetup setup = new UploadSetup(host, UploadSetup.Mail("Quarterly report"));
            MappingFolderSettings list = setup.Map("Filed", 100, SupportedListType.CustomList, FileFormat.TXT);
            // ReconfirmDestination makes the upload go through the form, which lets the user pick
            // a folder.
            list.ReconfirmDestination = true;
            // Cmd New with FSObjType 1 creates the folder 2024 in the list root.
            host.Soap(host.Url, "Lists", "UpdateListItems", "<listName>Filed</listName><updates><Batch><Method ID='1' Cmd='New'>"
                + "<Field Name='FSObjType'>1</Field><Field Name='BaseName'>2024</Field></Method></Batch></updates>");
            UploadLogic logic = new UploadLogic();

            // The form stores the chosen destination into the UploadLogic passed to it, and
            // logic.Upload runs later.
            using (UploadForm form = new UploadForm(logic) { CurrentConnection = setup.Site, CurrentMappingFolder = list, ItemsToUpload = setup.InboxItems(), RemoveSourceItem = false })
            {
                form.Show();
                // The tree and the button are found by control names taken from StringResources2.
                TreeView tree = (TreeView)form.Controls.Find(StringResources2.GetString(-565555827), true).Single();
                TreeNode root = tree.Nodes.Cast<TreeNode>().Single();
                Assert.Equal("Filed", root.Text);
                // Expanding loads the children in the background. Messages are pumped for up to
                // 300 × 20 ms, six seconds, until the first child is 2024.
                root.Expand();
                for (int i = 0; i < 300 && root.Nodes[0].Text != "2024"; i++)
                {
                    System.Windows.Forms.Application.DoEvents();
                    Thread.Sleep(20);
                }
                tree.SelectedNode = root.Nodes.Cast<TreeNode>().Single();
                ((Button)form.Controls.Find(StringResources2.GetString(-565555810), true).Single()).PerformClick();
                // Clicking the button closes the form with DialogResult.OK.
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
            logic.Upload();

            Assert.False(logic.HasUploadError);
            // RecursiveAll also returns the folder row, so the item is picked by an FSObjType
            // ending in "#0".
            XmlElement row = setup.Rows("Filed").Single(r => r.GetAttribute("ows_FSObjType").EndsWith("#0"));
            // FileDirRef shows the item landed in the chosen folder, not at the list root.
            Assert.EndsWith(";#Lists/Filed/2024", row.GetAttribute("ows_FileDirRef"));
            Assert.EndsWith("/Quarterly report.txt", Assert.Single(setup.Attachments("Filed", row.GetAttribute("ows_ID"))));
        }

        [Fact]
        public void OtherItemTypesUploadThroughTheirHandlersWithoutTheirAttachments()
        {
            // A task request whose second part is an attached IPM.Task mail with its own plan.txt
            // attachment.
            string request = "From: Anna Berg <anna.berg@example.com>\nSubject: Task request\nX-Outlook-Message-Class: IPM.TaskRequest\nMIME-Version: 1.0\n"
                + "Content-Type: multipart/mixed; boundary=\"request\"\n\n--request\nContent-Type: text/plain\n\nPlease.\n--request\nContent-Type: message/rfc822\n\n"
                + UploadSetup.Mail("The task", "X-Outlook-Message-Class: IPM.Task\n", "plan.txt", "Plan.") + "\n--request--\n";
            // Four item types in Inbox order: appointment, task request, document and mobile
            // message.
            UploadSetup setup = new UploadSetup(host,
                UploadSetup.Mail("Review meeting", "X-Outlook-Message-Class: IPM.Appointment\n", "agenda.txt", "Agenda."),
                request,
                UploadSetup.Mail("Spec.doc", "X-Outlook-Message-Class: IPM.Document\n", "Spec.doc", "The spec."),
                UploadSetup.Mail("Text message", "X-Outlook-Message-Class: IPM.Note.Mobile\n"));
            MappingFolderSettings list = setup.Map("Items", 100, SupportedListType.CustomList, FileFormat.MSG);
            // With attachments excluded, each stored item must arrive without attachments.
            list.IncludeAttachment = false;

            UploadLogic logic = setup.Upload(list, setup.InboxItems().ToArray());

            Assert.False(logic.HasUploadError);
            // Every item is named after its subject plus ".msg", except the document, which keeps
            // its subject Spec.doc as its name.
            Assert.Equal(new[] { "Review meeting.msg", "Task request.msg", "Spec.doc", "Text message.msg" }, logic.UploadResults.Select(r => r.ItemName));
            List<string> stored = setup.Rows("Items").Select(r => Assert.Single(setup.Attachments("Items", r.GetAttribute("ows_ID")))).ToList();
            AppointmentItem appointment = Assert.IsType<AppointmentItem>(setup.Open(stored[0]));
            Assert.Equal(0, appointment.Attachments.Count);
            // The task a request carries keeps its own attachments out, too.
            string taskFile = System.IO.Path.GetTempFileName();
            // The task attached to the request is saved out and opened again to check that it has
            // no attachments either.
            Assert.IsType<TaskRequestItem>(setup.Open(stored[1])).Attachments[1].SaveAsFile(taskFile);
            TaskItem taskItem = Assert.IsType<TaskItem>(setup.Outlook.Session.OpenSharedItem(taskFile));
            Assert.Equal("The task", taskItem.Subject);
            Assert.Equal(0, taskItem.Attachments.Count);
            // The document is stored as its own content, not wrapped in an MSG.
            Assert.Equal("The spec.", Encoding.UTF8.GetString(host.Download(stored[2])).Trim());
            Assert.IsType<MobileItem>(setup.Open(stored[3]));
        }

        [Fact]
        public void TaskAcceptDeclineAndUpdateItemsUploadWithoutTheirTasksAttachments()
        {
            // Each answer class wraps the same task with plan.txt, as the request above does.
            string[] classes = { "IPM.TaskRequest.Accept", "IPM.TaskRequest.Decline", "IPM.TaskRequest.Update" };
            UploadSetup setup = new UploadSetup(host, classes.Select(c => "From: Anna Berg <anna.berg@example.com>\nSubject: " + c + "\nX-Outlook-Message-Class: " + c
                + "\nMIME-Version: 1.0\nContent-Type: multipart/mixed; boundary=\"request\"\n\n--request\nContent-Type: text/plain\n\nDone.\n--request\nContent-Type: message/rfc822\n\n"
                + UploadSetup.Mail("The task", "X-Outlook-Message-Class: IPM.Task\n", "plan.txt", "Plan.") + "\n--request--\n").ToArray());
            MappingFolderSettings list = setup.Map("Answers", 100, SupportedListType.CustomList, FileFormat.MSG);
            list.IncludeAttachment = false;

            Assert.False(setup.Upload(list, setup.InboxItems().ToArray()).HasUploadError);

            List<string> stored = setup.Rows("Answers").Select(r => Assert.Single(setup.Attachments("Answers", r.GetAttribute("ows_ID")))).ToList();
            // One row, each with one attachment, per answer.
            Assert.Equal(3, stored.Count);
            Type[] types = { typeof(TaskRequestAcceptItem), typeof(TaskRequestDeclineItem), typeof(TaskRequestUpdateItem) };
            // Rows come back in Inbox order, so stored[i] belongs to classes[i] and types[i].
            for (int i = 0; i < 3; i++)
            {
                OutlookItem answer = (OutlookItem)setup.Open(stored[i]);
                Assert.IsType(types[i], answer);
                string taskFile = System.IO.Path.GetTempFileName();
                // The embedded task is the answer's first attachment. It is saved and reopened to
                // check that it has no attachments.
                answer.Attachments[1].SaveAsFile(taskFile);
                TaskItem taskItem = Assert.IsType<TaskItem>(setup.Outlook.Session.OpenSharedItem(taskFile));
                Assert.Equal(0, taskItem.Attachments.Count);
            }
        }

        [Fact]
        public void TheMetadataControlReadsTheListsContentTypesAndFieldsAndGivesTheMappingChosen()
        {
            // The metadata control needs only the mapping, not any mails.
            UploadSetup setup = new UploadSetup(host);
            MappingFolderSettings library = setup.Map("Typed", 101, SupportedListType.DocumentLibrary, FileFormat.MSG);
            int loaded = 0;

            using (Form form = new Form())
            {
                // The control reads the content types and fields in the background, and
                // OnMetadataLoadCompleted raises the loaded counter.
                MetadataMappingControl control = new MetadataMappingControl { currentConnectionSettings = setup.Site, folderSettings = library };
                control.OnMetadataLoadCompleted += delegate { loaded++; };
                form.Controls.Add(control);
                form.Show();
                control.LoadContentTypes();
                // Messages are pumped for up to six seconds until the load event arrives.
                for (int i = 0; i < 300 && loaded == 0; i++)
                {
                    System.Windows.Forms.Application.DoEvents();
                    Thread.Sleep(20);
                }
                ComboBox contentTypes = (ComboBox)control.Controls["comboBoxContentType"];
                ComboBox subject = (ComboBox)control.Controls["comboBoxSubject"];
                // In a new library (template 101), Document is the content type the control
                // selects.
                Assert.Equal("Document", contentTypes.GetItemText(contentTypes.SelectedItem));
                Assert.Contains("Title", subject.Items.Cast<object>().Select(f => f.ToString()));
                // Choosing Title for the subject gives the one field pair CollectMatadataMapping
                // returns.
                subject.SelectedIndex = subject.Items.Cast<object>().Select(f => f.ToString()).ToList().IndexOf("Title");

                MatadataMapping mapping = control.CollectMatadataMapping();

                Assert.Equal("Document", mapping.ContentTypeName);
                // The preselected content type is reported as the default one.
                Assert.True(mapping.IsDefaultContentType);
                FieldMappingPair pair = Assert.Single(mapping.FieldMapping);
                Assert.Equal(OutlookItemProperty.Subject, pair.ItemProperty);
                Assert.Equal("Title", pair.InternalName);
                Assert.Equal(FieldValueType.Text, pair.ValueType);
            }
        }

        [Fact]
        public void TheProgressWindowRunsTheUploadAndAfterAFailedOneTheResultWindowOffersItAgain()
        {
            UploadSetup setup = new UploadSetup(host, UploadSetup.Mail("Quarterly report"));
            MappingFolderSettings list = setup.Map("Progress", 100, SupportedListType.CustomList, FileFormat.TXT);
            // The first upload goes to a custom list and succeeds.
            UploadLogic logic = ShowProgress(setup, list);

            Assert.False(logic.HasUploadError);
            Assert.Single(setup.Rows("Progress"));

            // A document library's file URL holds the hidden separator: the upload fails.
            logic = ShowProgress(setup, setup.Map("Progress files", 101, SupportedListType.DocumentLibrary, FileFormat.TXT));

            // The upload to the document library gives a single result, which fails with
            // DestinationInvalid.
            UploadResult result = Assert.Single(logic.UploadResults);
            Assert.True(logic.HasUploadError);
            Assert.Equal(UploadFailedReason.DestinationInvalid, result.FailedReason);
            // Dialogs clicks btnUploadAgain in the result window, and ShowDialog returns OK.
            using (Dialogs dialogs = new Dialogs("btnUploadAgain"))
            using (UploadResultForm results = new UploadResultForm(logic))
            {
                Assert.Equal(DialogResult.OK, results.ShowDialog());
                // The result window is recorded by its title with an empty message.
                Assert.Equal(new[] { "Upload result: " }, dialogs.Seen);
            }
            Assert.True(logic.UploadAgain);
            // The retry keeps only the failed item, the same object, in the operation data.
            Assert.Same(result.ItemToUpload, logic.OperationData.ItemsToUpload.Cast<object>().Single());
        }

        /// <summary>
        /// Builds the upload data for every Inbox item and shows the progress window modally.
        /// Results are read only after ShowDialog returns, so the window closes itself once the
        /// upload is done.
        /// </summary>
        private static UploadLogic ShowProgress(UploadSetup setup, MappingFolderSettings mapping)
        {
            UploadLogic logic = new UploadLogic();
            logic.OperationData = OIUtility.BuildUploadData(setup.Site, mapping, setup.InboxItems());
            using (UploadProgressForm progress = new UploadProgressForm(logic))
            {
                progress.ShowDialog();
            }
            return logic;
        }
    }
}
