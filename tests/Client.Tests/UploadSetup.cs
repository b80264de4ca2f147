using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ElriFen.OutlookIntegration.BL;
using ElriFen.OutlookIntegration.Model;
using ElriFen.OutlookIntegration.UI;
using ElriFen.Tests.Host;
using Microsoft.Office.Interop.Outlook;

namespace ElriFen.OutlookIntegration.Tests
{
    /// <summary>
    /// The add-in in an Outlook whose Inbox holds the given mails (MIME text, as .eml files), with one connection to
    /// the SharePoint stand-in host, signed in as its administrator, and mappings as the settings form makes them.
    /// </summary>
    public class UploadSetup
    {
        private readonly HostFixture host;

        public UploadSetup(HostFixture host, params string[] mails)
        {
            this.host = host;
            string folder = Path.Combine(Path.GetTempPath(), "ElriFen.Upload." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            for (int i = 0; i < mails.Length; i++)
            {
                File.WriteAllText(Path.Combine(folder, i + ".eml"), mails[i]);
            }
            Outlook = new Microsoft.Office.Interop.Outlook.Application(folder);
            Settings.PauseEarlierListener();
            AddIn = new ThisAddIn();
            AddIn.Application = Outlook;
            Site = HostConnection(host);
        }

        /// <summary>A connection to the host signed in as its administrator, its version known.</summary>
        public static SiteSettings HostConnection(HostFixture host)
        {
            SiteSettings site = new SiteSettings();
            site.SiteUrl = host.Url;
            site.SpecifyAccount = true;
            site.Username = host.Admin.UserName;
            site.Password = host.Admin.Password;
            site.Version = SharePointVersion.SharePoint2010;
            site.MappingFolders = new List<MappingFolderSettings>();
            return site;
        }

        public Microsoft.Office.Interop.Outlook.Application Outlook { get; private set; }

        public ThisAddIn AddIn { get; private set; }

        public SiteSettings Site { get; private set; }

        public MAPIFolder Inbox
        {
            get { return Outlook.Session.GetDefaultFolder(OlDefaultFolders.olFolderInbox); }
        }

        public MAPIFolder DeletedItems
        {
            get { return Outlook.Session.GetDefaultFolder(OlDefaultFolders.olFolderDeletedItems); }
        }

        /// <summary>A mail as an .eml file holds it; attachments are (file name, text) pairs.</summary>
        public static string Mail(string subject, string headers = "", params string[] attachments)
        {
            string mail = "From: Anna Berg <anna.berg@example.com>\nTo: Team <team@example.com>\nSubject: " + subject
                + "\nDate: Mon, 02 Sep 2024 09:15:00 +0200\nMIME-Version: 1.0\n" + headers;
            if (attachments.Length == 0)
            {
                return mail + "Content-Type: text/plain\n\nThe text.\n";
            }
            mail += "Content-Type: multipart/mixed; boundary=\"part\"\n\n--part\nContent-Type: text/plain\n\nThe text.\n";
            for (int i = 0; i < attachments.Length; i += 2)
            {
                mail += "--part\nContent-Type: text/plain; name=\"" + attachments[i] + "\"\nContent-Disposition: attachment; filename=\""
                    + attachments[i] + "\"\n\n" + attachments[i + 1] + "\n";
            }
            return mail + "--part--\n";
        }

        /// <summary>
        /// Maps a new list of the template (101 document library, 100 custom list) in the host's root web, as the
        /// settings form's browser maps a list node, uploading in the format given.
        /// </summary>
        public MappingFolderSettings Map(string title, int template, SupportedListType type, FileFormat format)
        {
            XmlElement list = host.Soap(host.Url, "Lists", "GetList", "<listName>" + host.AddList(host.Url, title, template) + "</listName>");
            string relative = list.GetAttribute("RootFolder").TrimStart('/');
            MappingFolderSettings mapping = new MappingFolderSettings();
            mapping.MappingFolderName = title;
            mapping.ListName = title;
            mapping.ListId = list.GetAttribute("ID");
            mapping.ListType = type;
            mapping.WebUrl = host.Url;
            mapping.WebId = list.GetAttribute("WebId");
            mapping.RelativeFolderPath = relative;
            mapping.FolderFullUrl = host.Url + relative;
            mapping.IsRootFolder = true;
            mapping.UploadFileFormat = format;
            mapping.IncludeAttachment = true;
            Site.MappingFolders.Add(mapping);
            return mapping;
        }

        /// <summary>Saves the connection and its mappings as the settings form does, and makes the add-in read them.</summary>
        public void Save()
        {
            Settings.Save(Site);
        }

        /// <summary>Starts the add-in as Outlook does; gives the ribbon (null for Outlook 2007).</summary>
        public Ribbon Start()
        {
            Save();
            Ribbon ribbon = (Ribbon)AddIn.RequestRibbonExtensibility();
            AddIn.OnStartup();
            return ribbon;
        }

        /// <summary>Uploads the items with the data OIUtility.BuildUploadData makes for the mapping, as behind the licence check.</summary>
        public UploadLogic Upload(MappingFolderSettings mapping, params object[] items)
        {
            UploadLogic logic = new UploadLogic();
            logic.OperationData = OIUtility.BuildUploadData(Site, mapping, items.ToList());
            logic.Upload();
            return logic;
        }

        public List<object> InboxItems()
        {
            return Inbox.Items.Cast<object>().ToList();
        }

        /// <summary>The list's items as Lists.GetListItems gives them (z:row elements), in every folder.</summary>
        public List<XmlElement> Rows(string list)
        {
            XmlElement items = host.Soap(host.Url, "Lists", "GetListItems", "<listName>" + list
                + "</listName><queryOptions><QueryOptions><ViewAttributes Scope='RecursiveAll' /></QueryOptions></queryOptions>");
            return items.GetElementsByTagName("z:row").Cast<XmlElement>().ToList();
        }

        /// <summary>The URLs of the item's attachments.</summary>
        public List<string> Attachments(string list, string id)
        {
            XmlElement attachments = host.Soap(host.Url, "Lists", "GetAttachmentCollection", "<listName>" + list + "</listName><listItemID>" + id + "</listItemID>");
            return attachments.ChildNodes.Cast<XmlNode>().Select(n => n.InnerText).ToList();
        }

        /// <summary>An item file the host stores, opened as Outlook opens a saved item.</summary>
        public object Open(string url)
        {
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, host.Download(url));
            return Outlook.Session.OpenSharedItem(file);
        }
    }

    /// <summary>
    /// Answers the windows the add-in shows on its own threads (message boxes, the name-clash prompt): records each
    /// window's title and message, then clicks the named button, or closes the window.
    /// </summary>
    public class Dialogs : IDisposable
    {
        private readonly List<string> seen = new List<string>();
        private readonly Thread watcher;
        private volatile bool stopped;

        public Dialogs(string button = null, bool applyToAll = false)
        {
            watcher = new Thread(delegate ()
            {
                while (!stopped)
                {
                    Thread.Sleep(100);
                    Form[] forms;
                    try
                    {
                        forms = System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToArray();
                    }
                    catch (InvalidOperationException)
                    {
                        continue;
                    }
                    foreach (Form form in forms)
                    {
                        try
                        {
                            form.Invoke((MethodInvoker)delegate { Answer(form, button, applyToAll); });
                        }
                        catch (ObjectDisposedException)
                        {
                        }
                    }
                }
            });
            watcher.IsBackground = true;
            watcher.Start();
        }

        /// <summary>Title and message ("title: message") of each window answered so far.</summary>
        public List<string> Seen
        {
            get { lock (seen) { return seen.ToList(); } }
        }

        /// <summary>Waits until the count of windows answered reaches count.</summary>
        public List<string> WaitFor(int count)
        {
            for (int i = 0; i < 600 && Seen.Count < count; i++)
            {
                Thread.Sleep(100);
            }
            return Seen;
        }

        private void Answer(Form form, string button, bool applyToAll)
        {
            if (!form.Visible)
            {
                return;
            }
            // A message box keeps its text in a field of its own form (Mono).
            FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            lock (seen)
            {
                seen.Add(form.Text + ": " + (text == null ? string.Empty : text.GetValue(form)));
            }
            Control[] found = button == null ? new Control[0] : form.Controls.Find(button, true);
            if (found.Length == 0)
            {
                form.Close();
                return;
            }
            CheckBox all = form.Controls.Find("ckApplyToAll", true).FirstOrDefault() as CheckBox;
            if (all != null)
            {
                all.Checked = applyToAll;
            }
            ((Button)found[0]).PerformClick();
        }

        public void Dispose()
        {
            stopped = true;
            watcher.Join();
        }
    }
}
