/*
 * Describes one mail item prepared for upload, and converts itself to and from XML through
 * XmlSerializerT. It holds the sender, subject, recipients, file location, attachment entries and
 * upload state. Each attachment saved with the mail is recorded as an AttachmentInfo.
 * DoesItemNameExist checks a name against the mail's own ItemName and those entries.
 * IsOfflineUploadFile is derived from FileName and Uploaded rather than stored.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ElriFen.OutlookIntegration.Common.Model
{
    [XmlRoot("MailManifest")]
    public class MailManifest
    {
        #region Private attributes

        private Boolean uploaded = false;

        private Boolean isOfflineUpload = false;

        private Int32 itemID = -1;

        private Boolean flagged = false;

        private String importance;

        private String subject;

        private String senderName;

        private String senderEmailAddress;

        private String fileDir;

        private String fileName;

        private String displayName;

        private String messageID;

        private String itemName;

        private String attachmentServerRelativeUrl;

        private DateTime sentOn;

        private List<AttachmentInfo> attachmentInfos = new List<AttachmentInfo>();

        private List<Recipient> recipients = new List<Recipient>();

        /// <summary>
        /// UploadMessage and EntryID start as empty strings, while the other string fields start as
        /// null.
        /// </summary>
        private String uploadMessage = String.Empty;
        
        private String entryID = String.Empty;

        private String categories;

        #endregion

        #region Constructors
        /// <summary>
        /// Used in serialization.
        /// </summary>
        public MailManifest() { }

        /// <summary>
        /// Copies file location, display name, item name and sent time from the attachment info.
        /// The info itself is not added to AttachmentInfos, and sender, subject and recipients stay
        /// unset.
        /// </summary>
        public MailManifest(AttachmentInfo info)
        {
            fileDir = info.FileDir;
            fileName = info.FileName;
            displayName = info.DisplayName;
            itemName = info.ItemName;
            sentOn = info.SentOn;
        }

        /// <summary>
        /// Sets only the four naming fields; SentOn keeps the default DateTime value,
        /// DateTime.MinValue.
        /// </summary>
        public MailManifest(String fileDir, String fileName, String displayName, String itemName)
        {
            this.fileDir = fileDir;
            this.fileName = fileName;
            this.displayName = displayName;
            this.itemName = itemName;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the XML text, or null if serialization throws; the exception is discarded, so
        /// callers have to check for null.
        /// </summary>
        public static string ToXml(MailManifest manifest)
        {
            string xmlField = null;
            try
            {
                xmlField =
                    ElriFen.Common.Xml.XmlSerializerT<MailManifest>.Serialize(manifest);
            }
            catch (Exception ex)
            { }
            return xmlField;
        }

        /// <summary>
        /// Returns null instead of throwing when the string cannot be deserialized.
        /// </summary>
        public static MailManifest XmlToMailManifest(string manifestXmlString)
        {
            MailManifest manifest = null;
            try
            {
                manifest =
                    ElriFen.Common.Xml.XmlSerializerT<MailManifest>.Deserialize(manifestXmlString);
            }
            catch (Exception ex)
            { }
            return manifest;
        }

        /// <summary>
        /// Appends without checking for an existing entry with the same item name.
        /// </summary>
        public void AddAttachmentInfo(AttachmentInfo info)
        {
            AttachmentInfos.Add(info);
        }

        /// <summary>
        /// Confirm whether item name exist according to itemname.
        /// </summary>
        /// <param name="itemName">The name of content.</param>
        /// <returns>True when exist</returns>
        public bool DoesItemNameExist(string itemName)
        {
            bool existSuchItemName = false;
            // Returns false whenever either name is null or empty, even if an attachment entry has
            // a matching ItemName. Example: own ItemName "a.msg" and one attachment "b.pdf":
            // "A.MSG" matches directly, "B.PDF" matches through the loop, "c.doc" gives false.
            if (!string.IsNullOrEmpty(itemName) && !string.IsNullOrEmpty(this.itemName))
            {
                //the item share the same item name or not?
                existSuchItemName = itemName.Equals(ItemName, StringComparison.OrdinalIgnoreCase);
                if (!existSuchItemName && this.AttachmentInfos != null)
                {
                    //the item must meet any of the attachment items
                    foreach (AttachmentInfo ainfo in AttachmentInfos)
                    {
                        if (itemName.Equals(ainfo.ItemName, StringComparison.OrdinalIgnoreCase))
                        {
                            existSuchItemName = true;
                            break;
                        }
                    }
                }
            }
            return existSuchItemName;
        }

        #endregion

        #region Public Properties

        public Boolean Uploaded
        {
            get { return uploaded; }
            set { uploaded = value; }
        }

        public Boolean IsOfflineUpload
        {
            get { return isOfflineUpload; }
            set { isOfflineUpload = value; }
        }

        public Boolean Flagged
        {
            get { return flagged; }
            set { flagged = value; }
        }

        public String Importance
        {
            get { return importance; }
            set { importance = value; }
        }

        public String Subject
        {
            get { return subject; }
            set { subject = value; }
        }

        public String SenderName
        {
            get { return senderName; }
            set { senderName = value; }
        }

        public String SenderEmailAddress
        {
            get { return senderEmailAddress; }
            set { senderEmailAddress = value; }
        }

        public String FileDir
        {
            get { return fileDir; }
            set { fileDir = value; }
        }

        public String FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public String MessageID
        {
            get { return messageID; }
            set { messageID = value; }
        }


        public String ItemName
        {
            get { return itemName; }
            set { itemName = value; }
        }

        public Int32 ItemID
        {
            get { return itemID; }
            set { itemID = value; }
        }

        public String DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }

        /// <summary>
        /// Url of Attachment.
        /// </summary>
        public String AttachmentServerRelativeUrl
        {
            get { return attachmentServerRelativeUrl; }
            set { attachmentServerRelativeUrl = value; }
        }

        public DateTime SentOn
        {
            get { return sentOn; }
            set { sentOn = value; }
        }

        public List<AttachmentInfo> AttachmentInfos
        {
            get { return attachmentInfos; }
            set { attachmentInfos = value; }
        }

        public List<Recipient> Recipients
        {
            get { return recipients; }
            set { recipients = value; }
        }

        public Boolean IsOfflineUploadFile
        {
            // Computed on each read. Example: FileName "x.msg" with Uploaded false gives true;
            // once Uploaded is set, it gives false; an empty FileName always gives false.
            get { return !string.IsNullOrEmpty(FileName) && !Uploaded; }
        }

        public String UploadMessage
        {
            get { return uploadMessage; }
            set { uploadMessage = value; }
        }

        /// <summary>
        /// Same as MAPIItem.EntryId.
        /// </summary>
        public String EntryID
        {
            get { return entryID; }
            set { entryID = value; }
        }

        /// <summary>
        /// Category Names.
        /// </summary>
        public String Categories
        {
            get { return categories; }
            set { categories = value; }
        }

        #endregion
    }
}
