/*
 * Holds the details of one attachment: the directory and file name it is stored under, a display
 * name, the name of its item, and when that item was sent. It is a plain mutable container with no
 * validation, and each property reads and writes its own field.
 */
namespace ElriFen.OutlookIntegration.Common.Model
{
    using System;

    public class AttachmentInfo
    {
        private string fileDir;
        private string fileName;
        private string displayName;
        private string itemName;
        /// <summary>
        /// Stays at DateTime.MinValue, the default for DateTime, until SentOn is set.
        /// </summary>
        private DateTime sentOn;

        public string FileDir
        {
            get { return this.fileDir; }
            set { this.fileDir = value; }
        }

        public string FileName
        {
            get { return this.fileName; }
            set { this.fileName = value; }
        }

        public string DisplayName
        {
            get { return this.displayName; }
            set { this.displayName = value; }
        }

        public string ItemName
        {
            get { return this.itemName; }
            set { this.itemName = value; }
        }

        public DateTime SentOn
        {
            get { return this.sentOn; }
            set { this.sentOn = value; }
        }
    }
}
