/*
 * Describes a destination list with its ID, title, internal name, URL, availability, template type
 * and a tree of folders. It can find a folder anywhere in that tree by ID. The search walks the
 * top-level folders in order and passes the request down to each folder's own
 * GetDestinationFolder.
 */
namespace ElriFen.OutlookIntegration.Common.Model
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class DestinationList
    {
        private string id;
        private string title;
        private string internalName;
        private string url;
        private bool available;
        /// <summary>
        /// new DestinationListType() is the enum's zero value, NoListTemplate, so a new list has
        /// that type until Type is set.
        /// </summary>
        private DestinationListType type = new DestinationListType();
        private List<DestinationFolder> folders = new List<DestinationFolder>();

        /// <summary>
        /// Returns null when folderID is null or empty, when Folders is null, or when nothing
        /// matches. IDs compare ordinally ignoring case, so "abc" finds a folder whose ID is "ABC".
        /// </summary>
        public DestinationFolder GetDestinationFolder(string folderID)
        {
            DestinationFolder result = null;
            if (!string.IsNullOrEmpty(folderID) && this.Folders != null)
            {
                foreach (DestinationFolder folder in Folders)
                {
                    // Each folder's own ID is checked before its subfolders are searched. The
                    // first non-null result ends the loop, so when IDs repeat, the earliest match
                    // in this order wins.
                    result = folderID.Equals(folder.ID, StringComparison.OrdinalIgnoreCase) ? folder : folder.GetDestinationFolder(folderID);
                    if (result != null)
                    {
                        break;
                    }
                }
            }

            return result;
        }

        public string ID
        {
            get { return this.id; }
            set { this.id = value; }
        }

        public string Title
        {
            get { return this.title; }
            set { this.title = value; }
        }

        public string InternalName
        {
            get { return this.internalName; }
            set { this.internalName = value; }
        }

        public string Url
        {
            get { return this.url; }
            set { this.url = value; }
        }

        public DestinationListType Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        public bool Available
        {
            get { return this.available; }
            set { this.available = value; }
        }

        public List<DestinationFolder> Folders
        {
            get { return this.folders; }
            set { this.folders = value; }
        }
    }
}
