/*
 * Stores how one Outlook folder maps to a SharePoint destination. This covers the Outlook EntryID
 * and display name, the target list and web IDs and URLs, the upload options, and three child
 * objects: the site, the attachment destination and the mail metadata. CopyTo moves everything
 * into another folder. It fills the other folder's child objects through CopySiteTo,
 * CopyAttachmentDestinationTo and CopyMetadataTo instead of handing over this folder's references.
 * Folders sort by NameInOutlook.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ElriFen.OutlookIntegration.Common.Model
{
    [XmlRoot("OutlookIntegrationFolder")]
    public class MappingFolder : IComparable
    {
        #region Fields
        private OIFileFormat fileFormat;

        private DestinationType nodeType;

        private string entryID;

        private string destinationID;

        private string parentListID;

        private string parentWebID;

        private string nameOfList;

        private string nameInOutlook;

        private string listHost;

        private string serverRelativeUrl;

        private string webViewURL;

        /// <summary>
        /// The child objects are created with the folder, so a new folder has non-null Site,
        /// AttachmentDestination and Metadata until they are set to null.
        /// </summary>
        private OISite site = new OISite();

        private UploadDestination attachmentDestination = new UploadDestination();

        private MailMetadata metadata = new MailMetadata();

        /// <summary>
        /// All six option flags default to true.
        /// </summary>
        private bool isCopyToSharePoint=true;

        private bool isMoveToDeletedItems = true;

        private bool isIncludeAttachment = true;

        private bool isDeleteAttachment = true;

        private bool isPromptUpload = true;

        private bool isPromptOverwrite = true;
        #endregion

        #region Constructor
        public MappingFolder()
        {

        }

        /// <summary>
        /// Copies the given site's values into the folder's own OISite through OISite.CopyTo
        /// instead of storing the passed reference; a null site leaves the default empty OISite in
        /// place.
        /// </summary>
        public MappingFolder(OISite site)
        {
            if (site!=null)
            {
                if(Site == null)
                {
                    Site = new OISite();
                }
                site.CopyTo(Site);
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Compare with the inner NameInOutlook
        /// </summary>
        public int CompareTo(object right)
        {
            // Throws ArgumentNullException both when right is null and when it is not a
            // MappingFolder, because the as-cast yields null in either case.
            MappingFolder folder = right as MappingFolder;
            if (folder == null)
            {
                throw new ArgumentNullException();
            }
            return CompareTo(folder);
        }

        /// <summary>
        /// Compare with the inner NameInOutlook
        /// </summary>
        public int CompareTo(MappingFolder rightFolder)
        {
            // Uses culture-sensitive string comparison of NameInOutlook; for example, "Inbox"
            // sorts before "Projects".
            return NameInOutlook.CompareTo(rightFolder.NameInOutlook);
        }
        /// <summary>
        /// Copies every option flag and string field, then the three child objects. For each child,
        /// dst's own instance is filled or created, and a null child here makes dst's child null as
        /// well.
        /// </summary>
        public void CopyTo(MappingFolder dst)
        {
            if (dst == null)
            {
                throw new ArgumentNullException();
            }

            dst.IsCopyToSharePoint = this.IsCopyToSharePoint;
            dst.IsMoveToDeletedItems = this.IsMoveToDeletedItems;
            dst.IsIncludeAttachment = this.IsIncludeAttachment;
            dst.IsDeleteAttachment = this.IsDeleteAttachment;
            dst.IsPromptOverwrite = this.IsPromptOverwrite;
            dst.IsPromptUpload = this.IsPromptUpload;

            dst.FileFormat = FileFormat;
            dst.NodeType = NodeType;
            dst.EntryID = EntryID;
            dst.DestinationID = DestinationID;
            dst.ParentListID = ParentListID;
            dst.ParentWebID = ParentWebID;
            dst.ListHost = ListHost;
            dst.NameOfList = NameOfList;
            dst.NameInOutlook = NameInOutlook;
            dst.ServerRelativeUrl = ServerRelativeUrl;
            dst.WebViewUrl = WebViewUrl;

            CopySiteTo(dst);
            CopyAttachmentDestinationTo(dst);
            CopyMetadataTo(dst);
        }

        /// <summary>
        /// A null Metadata here is mirrored by setting dst's to null. Otherwise dst.Metadata is
        /// created if missing and then filled.
        /// </summary>
        public void CopyMetadataTo(MappingFolder dst)
        {
            if (dst == null)
            {
                throw new ArgumentNullException();
            }

            if (Metadata == null)
            {
                dst.Metadata = null;
                return;
            }

            if (dst.Metadata == null)
            {
                dst.Metadata = new MailMetadata();
            }

            // Must come before CopyTo: run after it, it would empty whatever content-type entries
            // the copy had just written into dst.
            dst.Metadata.ContentTypeMDs.Clear();
            Metadata.CopyTo(dst.Metadata);
        }

        /// <summary>
        /// Same null handling as CopyMetadataTo, applied to the attachment upload destination.
        /// </summary>
        public void CopyAttachmentDestinationTo(MappingFolder dst)
        {
            if (dst == null)
            {
                throw new ArgumentNullException();
            }

            if (AttachmentDestination == null)
            {
                dst.AttachmentDestination = null;
                return;
            }

            if (dst.AttachmentDestination == null)
            {
                dst.AttachmentDestination = new UploadDestination();
            }

            AttachmentDestination.CopyTo(dst.AttachmentDestination);
        }

        /// <summary>
        /// Same null handling for the site; dst keeps its own OISite instance when it already has
        /// one.
        /// </summary>
        public void CopySiteTo(MappingFolder dst)
        {
            if (dst == null)
            {
                throw new ArgumentNullException();
            }

            if (Site == null)
            {
                dst.Site = null;
                return;
            }

            if (dst.Site == null)
            {
                dst.Site = new OISite();
            }

            Site.CopyTo(dst.Site);
        }
        #endregion

        #region public properties

        public bool IsCopyToSharePoint
        {
            get { return isCopyToSharePoint; }
            set { isCopyToSharePoint = value; }
        }
        public bool IsMoveToDeletedItems
        {
            get { return isMoveToDeletedItems; }
            set { isMoveToDeletedItems = value; }
        }
        public bool IsIncludeAttachment
        {
            get { return isIncludeAttachment; }
            set { isIncludeAttachment = value; }
        }
        public bool IsDeleteAttachment
        {
            get { return isDeleteAttachment; }
            set { isDeleteAttachment = value; }
        }
        public bool IsPromptUpload
        {
            get { return isPromptUpload; }
            set { isPromptUpload = value; }
        }
        public bool IsPromptOverwrite
        {
            get { return isPromptOverwrite; }
            set { isPromptOverwrite = value; }
        }
        public OIFileFormat FileFormat
        {
            get { return fileFormat; }
            set { fileFormat = value; }
        }
        public DestinationType NodeType
        {
            get { return nodeType; }
            set { nodeType = value; }
        }
        public string EntryID
        {
            get { return entryID; }
            set { entryID = value; }
        }
        public string DestinationID
        {
            get { return destinationID; }
            set { destinationID = value; }
        }
        public string ParentListID
        {
            get { return parentListID; }
            set { parentListID = value; }
        }
        public string ParentWebID
        {
            get { return parentWebID; }
            set { parentWebID = value; }
        }
        public string NameOfList
        {
            get { return nameOfList; }
            set { nameOfList = value; }
        }
        public string NameInOutlook
        {
            get { return nameInOutlook; }
            set { nameInOutlook = value; }
        }
        public string ListHost
        {
            get { return listHost; }
            set { listHost = value; }
        }
        public string ServerRelativeUrl
        {
            get { return serverRelativeUrl; }
            set { serverRelativeUrl = value; }
        }
        public string WebViewUrl
        {
            get { return webViewURL; }
            set { webViewURL = value; }
        }

        public OISite Site
        {
            get { return site; }
            set { site = value; }
        }

        public UploadDestination AttachmentDestination
        {
            get { return attachmentDestination; }
            set { attachmentDestination = value; }
        }

        public MailMetadata Metadata
        {
            get { return metadata; }
            set { metadata = value; }
        }

        #endregion
    }
}
