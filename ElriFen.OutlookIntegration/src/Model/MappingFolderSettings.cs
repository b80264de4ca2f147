using System.Collections.Generic;
using System.Xml.Serialization;

namespace ElriFen.OutlookIntegration.Model
{
    /// <summary>
    /// Folder Mapping within one connection
    /// </summary>
    public class MappingFolderSettings
    {
        #region Folder

        /// <summary>
        /// Mapping folder id
        /// </summary>
        [XmlAttribute]
        public string MapiFolderEntryID
        {
            get { return _MapiFolderEntryID; }
            set { _MapiFolderEntryID = value; }
        }
        private string _MapiFolderEntryID;
        /// <summary>
        /// Folder name of mail folder
        /// </summary>
        [XmlAttribute]
        public string MappingFolderName
        {
            get { return _MappingFolderName; }
            set { _MappingFolderName = value; }
        }
        private string _MappingFolderName;
        /// <summary>
        /// web location of mapping SharePoint folder
        /// </summary>
        [XmlAttribute]
        public string WebUrl
        {
            get { return _WebUrl; }
            set { _WebUrl = value; }
        }
        private string _WebUrl;
        /// <summary>
        /// web id of mapping SharePoint folder
        /// </summary>
        [XmlAttribute]
        public string WebId
        {
            get { return _WebId; }
            set { _WebId= value; }
        }
        private string _WebId;
        /// <summary>
        /// list name of mapping SharePoint folder
        /// </summary>
        [XmlAttribute]
        public string ListName
        {
            get { return _ListName; }
            set { _ListName = value; }
        }
        private string _ListName;
        /// <summary>
        /// list id of mapping SharePoint folder
        /// </summary>
        [XmlAttribute]
        public string ListId
        {
            get { return _ListId; }
            set { _ListId = value; }
        }
        private string _ListId;

        /// <summary>
        /// Supported list enum
        /// </summary>
        [XmlAttribute]
        public SupportedListType ListType
        {
            get { return _ListType; }
            set { _ListType = value; }
        }
        private SupportedListType _ListType;

        /// <summary>
        /// list view web url, use to go Mapped Folder
        /// </summary>
        [XmlAttribute]
        public string WebViewUrl
        {
            get { return _ListViewUrl; }
            set { _ListViewUrl = value; }
        }
        private string _ListViewUrl;

        /// <summary>
        /// List folder relative path, use to upload
        /// </summary>
        [XmlAttribute("Folder")]
        public string RelativeFolderPath
        {
            // This is serialized under the attribute name "Folder", so stored settings depend on
            // that name and not on the property name.
            get { return _ListFolderPath; }
            set { _ListFolderPath = value; }
        }
        private string _ListFolderPath;

        /// <summary>
        /// Full url of the list folder
        /// </summary>
        [XmlAttribute("FolderUrl")]
        public string FolderFullUrl
        {
            // This is serialized under the attribute name "FolderUrl", so renaming the attribute
            // breaks settings files already saved.
            get { return _FolderFullUrl; }
            set { _FolderFullUrl = value; }
        }
        private string _FolderFullUrl;

        /// <summary>
        /// Whether the folder is the list root folder
        /// </summary>
        [XmlAttribute]
        public bool IsRootFolder
        {
            get { return _IsRootFolder; }
            set { _IsRootFolder= value; }
        }
        private bool _IsRootFolder;

        /// <summary>
        /// Upload File Format: MSG BLOB or EML
        /// </summary>
        [XmlAttribute]
        public FileFormat UploadFileFormat
        {
            get { return _UploadFileFormat; }
            set { _UploadFileFormat = value; }
        }
        private FileFormat _UploadFileFormat;

        /// <summary>
        /// Remove Src Mail After Upload
        /// </summary>
        [XmlAttribute]
        public bool RemoveSourceMail
        {
            get { return _removeSourceMail; }
            set { _removeSourceMail = value; }
        }
        private bool _removeSourceMail;

        /// <summary>
        /// Include Attachment
        /// </summary>
        [XmlAttribute]
        public bool IncludeAttachment
        {
            get { return _IncludeAttachment; }
            set { _IncludeAttachment = value; }
        }
        private bool _IncludeAttachment;

        /// <summary>
        /// Confirm destination before upload
        /// </summary>
        [XmlAttribute]
        public bool ReconfirmDestination
        {
            get { return _ReconfirmDestination; }
            set { _ReconfirmDestination = value; }
        }
        private bool _ReconfirmDestination;

        #endregion

        #region Metadata

        /// <summary>
        /// Mapping info
        /// </summary>
        public MatadataMapping MailMatadataMapping
        {
            // This is serialized as a child element, not an attribute, because it holds a list of
            // mapping pairs.
            get { return _mailMatadataMapping; }
            set { _mailMatadataMapping = value; }
        }
        private MatadataMapping _mailMatadataMapping;


        #endregion

        /// <summary>
        /// Copies every serialized setting except WebViewUrl, which keeps its current value. The
        /// metadata mapping is shared by reference, not copied, so a later edit to it shows through
        /// both objects.
        /// </summary>
        public void CopyFrom(MappingFolderSettings source)
        {
            this.RelativeFolderPath = source.RelativeFolderPath;
            this.FolderFullUrl = source.FolderFullUrl;
            this.IncludeAttachment = source.IncludeAttachment;
            this.IsRootFolder = source.IsRootFolder;
            this.ListId = source.ListId;
            this.ListName = source.ListName;
            this.ListType =source.ListType;
            // Both objects now point to the same MatadataMapping instance.
            this.MailMatadataMapping = source.MailMatadataMapping;
            this.MapiFolderEntryID = source.MapiFolderEntryID;
            this.MappingFolderName = source.MappingFolderName;
            this.ReconfirmDestination = source.ReconfirmDestination;
            this.RemoveSourceMail = source.RemoveSourceMail;
            this.UploadFileFormat = source.UploadFileFormat;
            this.WebId = source.WebId;
            this.WebUrl = source.WebUrl;
        }
    }
}
