// Stand-in for Outlook (Microsoft.Office.Interop.Outlook): the item types. Every item is a plain in-memory
// OutlookItem carrying the members the add-in reads, early-bound or through dynamic and reflection; the type
// follows the item's message class. SaveAs writes the stand-in's own format: a MIME message, as an .eml file.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Microsoft.Office.Interop.Outlook
{
    public class OutlookItem
    {
        /// <summary>SentOn of an item never sent, as Outlook reports it.</summary>
        internal static readonly DateTime Never = new DateTime(4501, 1, 1);

        private static readonly string[][] classes =
        {
            new[] { "IPM.Note.Mobile", "MobileItem" }, new[] { "IPM.Note", "MailItem" },
            new[] { "IPM.Appointment", "AppointmentItem" }, new[] { "IPM.Contact", "ContactItem" },
            new[] { "IPM.DistList", "DistListItem" }, new[] { "IPM.Activity", "JournalItem" },
            new[] { "IPM.Schedule.Meeting", "MeetingItem" }, new[] { "IPM.StickyNote", "NoteItem" },
            new[] { "IPM.Post", "PostItem" }, new[] { "REPORT", "ReportItem" }, new[] { "IPM.Remote", "RemoteItem" },
            new[] { "IPM.Sharing", "SharingItem" }, new[] { "IPM.TaskRequest.Accept", "TaskRequestAcceptItem" },
            new[] { "IPM.TaskRequest.Decline", "TaskRequestDeclineItem" },
            new[] { "IPM.TaskRequest.Update", "TaskRequestUpdateItem" }, new[] { "IPM.TaskRequest", "TaskRequestItem" },
            new[] { "IPM.Task", "TaskItem" }, new[] { "IPM.Document", "DocumentItem" }
        };

        internal MAPIFolder folder;
        private readonly Recipients recipients;
        private readonly Attachments attachments;
        private readonly PropertyAccessor propertyAccessor = new PropertyAccessor();
        private object rtfBody;

        internal OutlookItem()
        {
            recipients = new Recipients(this);
            attachments = new Attachments(this);
            Importance = OlImportance.olImportanceNormal;
            SentOn = Never;
            propertyAccessor.Set(PropertyAccessor.SearchKey, Guid.NewGuid().ToByteArray());
        }

        /// <summary>A new item of the type the message class names (a mail for an unknown class).</summary>
        internal static OutlookItem Create(string messageClass, Application application)
        {
            string typeName = "MailItem";
            foreach (string[] entry in classes)
            {
                if (messageClass.StartsWith(entry[0], StringComparison.OrdinalIgnoreCase))
                {
                    typeName = entry[1];
                    break;
                }
            }
            OutlookItem item = (OutlookItem)Activator.CreateInstance(typeof(OutlookItem).Assembly.GetType(
                typeof(OutlookItem).Namespace + "." + typeName), true);
            item.MessageClass = messageClass;
            item.Application = application;
            return item;
        }

        internal static string ClassOf(OlItemType itemType)
        {
            switch (itemType)
            {
                case OlItemType.olAppointmentItem: return "IPM.Appointment";
                case OlItemType.olContactItem: return "IPM.Contact";
                case OlItemType.olTaskItem: return "IPM.Task";
                case OlItemType.olJournalItem: return "IPM.Activity";
                case OlItemType.olNoteItem: return "IPM.StickyNote";
                case OlItemType.olPostItem: return "IPM.Post";
                case OlItemType.olDistributionListItem: return "IPM.DistList";
                case OlItemType.olMobileItemSMS: return "IPM.Note.Mobile.SMS";
                case OlItemType.olMobileItemMMS: return "IPM.Note.Mobile.MMS";
                default: return "IPM.Note";
            }
        }

        public Application Application { get; internal set; }

        public NameSpace Session
        {
            get { return Application.Session; }
        }

        public string MessageClass { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public string HTMLBody { get; set; }
        public string Categories { get; set; }
        public OlImportance Importance { get; set; }
        public string FlagRequest { get; set; }
        public string SenderName { get; set; }

        /// <summary>SMTP address, or Exchange address when SenderEmailType is "EX".</summary>
        public string SenderEmailAddress { get; set; }

        /// <summary>"SMTP" or "EX"; null for an item not sent.</summary>
        public string SenderEmailType { get; set; }

        public Account SendUsingAccount { get; set; }
        public DateTime SentOn { get; set; }

        /// <summary>HTML when the item has an HTML body, else plain, unless set.</summary>
        public OlBodyFormat BodyFormat
        {
            get
            {
                return bodyFormat != OlBodyFormat.olFormatUnspecified ? bodyFormat
                    : HTMLBody != null ? OlBodyFormat.olFormatHTML : OlBodyFormat.olFormatPlain;
            }
            set { bodyFormat = value; }
        }

        private OlBodyFormat bodyFormat;

        /// <summary>The body as RTF bytes; unless set, a plain RTF rendering of Body.</summary>
        public object RTFBody
        {
            get
            {
                if (rtfBody != null)
                {
                    return rtfBody;
                }
                StringBuilder rtf = new StringBuilder(@"{\rtf1\ansi ");
                foreach (char c in Body ?? string.Empty)
                {
                    rtf.Append(c == '\n' ? @"\par " : c == '\\' || c == '{' || c == '}' ? @"\" + c : c > 127 ? @"\u" + (int)c + "?" : c.ToString());
                }
                return Encoding.ASCII.GetBytes(rtf.Append('}').ToString());
            }
            set { rtfBody = value; }
        }

        public Recipients Recipients
        {
            get { return recipients; }
        }

        /// <summary>Display names of the To recipients, separated by "; ".</summary>
        public string To
        {
            get { return recipients.NamesOf(OlMailRecipientType.olTo); }
        }

        public string CC
        {
            get { return recipients.NamesOf(OlMailRecipientType.olCC); }
        }

        public Attachments Attachments
        {
            get { return attachments; }
        }

        public PropertyAccessor PropertyAccessor
        {
            get { return propertyAccessor; }
        }

        /// <summary>Writes the item to the path in the stand-in's format whatever the type asked for: a MIME message (.eml).</summary>
        public void SaveAs(string Path, [Optional] object Type)
        {
            MailFormat.Write(this, Path);
        }

        /// <summary>The object is the item's stored state, so there is nothing more to write.</summary>
        public void Save()
        {
        }

        /// <summary>Moves the item to its store's Deleted Items; an item already there, or in a store without one, is removed.</summary>
        public void Delete()
        {
            if (folder == null)
            {
                return;
            }
            MAPIFolder deletedItems = folder.Store.DeletedItems;
            if (deletedItems == null || deletedItems == folder)
            {
                folder.Items.Take(this);
            }
            else
            {
                Move(deletedItems);
            }
        }

        /// <summary>Moves the item into the folder and returns it.</summary>
        public object Move(MAPIFolder DestFldr)
        {
            if (folder != null)
            {
                folder.Items.Take(this);
            }
            DestFldr.Items.Put(this);
            return this;
        }

        /// <summary>Closes the item's window; no item window is opened here, so there is nothing to close.</summary>
        public void Close(OlInspectorClose SaveMode)
        {
        }
    }

    public class _MailItem : OutlookItem { internal _MailItem() { } }
    public class MailItem : _MailItem { internal MailItem() { } }
    public class MobileItem : OutlookItem { internal MobileItem() { } }
    public class AppointmentItem : OutlookItem { internal AppointmentItem() { } }
    public class ContactItem : OutlookItem { internal ContactItem() { } }
    public class DistListItem : OutlookItem { internal DistListItem() { } }
    public class JournalItem : OutlookItem { internal JournalItem() { } }
    public class MeetingItem : OutlookItem { internal MeetingItem() { } }
    public class NoteItem : OutlookItem { internal NoteItem() { } }
    public class PostItem : OutlookItem { internal PostItem() { } }
    public class ReportItem : OutlookItem { internal ReportItem() { } }
    public class RemoteItem : OutlookItem { internal RemoteItem() { } }
    public class SharingItem : OutlookItem { internal SharingItem() { } }
    public class TaskItem : OutlookItem { internal TaskItem() { } }
    public class _TaskRequestItem : OutlookItem { internal _TaskRequestItem() { } }
    public class TaskRequestItem : _TaskRequestItem { internal TaskRequestItem() { } }
    public class TaskRequestAcceptItem : OutlookItem { internal TaskRequestAcceptItem() { } }
    public class TaskRequestDeclineItem : OutlookItem { internal TaskRequestDeclineItem() { } }
    public class TaskRequestUpdateItem : OutlookItem { internal TaskRequestUpdateItem() { } }
    public class DocumentItem : OutlookItem { internal DocumentItem() { } }
}
