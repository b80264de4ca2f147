/*
 * Names the embedded list-type icons as suffixes that each begin with a dot and end in .png, so
 * PluginIdentity.ResourcePrefix plus a constant gives a full resource name: ResourcePrefix +
 * img2007_Site yields "ElriFen.OutlookIntegration.Resources.img2007_Site.png". The img2007_ and
 * img2010_ sets name mostly the same kinds of list, while imgError and imgCustomO365Site stand
 * outside both sets.
 */
namespace ElriFen.OutlookIntegration
{
    /// <summary>
    /// Resource names of the list-type icons, appended to PluginIdentity.ResourcePrefix.
    /// </summary>
    public static class NameManager
    {
        public const string img2007_DocumentLibrary = ".img2007_DocumentLibrary.png";
        /// <summary>
        /// Folder and AssetLibrary appear only in the img2007_ set, so code that picks an icon by
        /// set and list kind finds no img2010_ name for these.
        /// </summary>
        public const string img2007_Folder = ".img2007_Folder.png";
        public const string img2007_CustomList = ".img2007_CustomList.png";
        public const string img2007_Site = ".img2007_Site.png";
        public const string img2007_AnnouncementsList = ".img2007_AnnouncementsList.png";
        public const string img2007_ContactsList = ".img2007_ContactsList.png";
        public const string img2007_TasksList = ".img2007_TasksList.png";
        public const string img2007_PictureLibrary = ".img2007_PictureLibrary.png";
        public const string img2007_GantTasksList = ".img2007_GantTasksList.png";
        public const string img2007_AgendaList = ".img2007_AgendaList.png";
        public const string img2007_ReportLibrary = ".img2007_ReportLibrary.png";
        public const string img2007_AssetLibrary = ".img2007_AssetLibrary.png";
        public const string img2010_DocumentLibrary = ".img2010_DocumentLibrary.png";
        public const string img2010_CustomList = ".img2010_CustomList.png";
        public const string img2010_Site = ".img2010_Site.png";
        public const string img2010_AnnouncementsList = ".img2010_AnnouncementsList.png";
        public const string img2010_ContactsList = ".img2010_ContactsList.png";
        public const string img2010_TasksList = ".img2010_TasksList.png";
        public const string img2010_PictureLibrary = ".img2010_PictureLibrary.png";
        public const string img2010_GantTasksList = ".img2010_GantTasksList.png";
        public const string img2010_AgendaList = ".img2010_AgendaList.png";
        public const string img2010_ReportLibrary = ".img2010_ReportLibrary.png";
        /// <summary>
        /// IssuesTrackingList appears only in the img2010_ set.
        /// </summary>
        public const string img2010_IssuesTrackingList = ".img2010_IssuesTrackingList.png";
        public const string imgError = ".imgError.png";
        public const string imgCustomO365Site = ".imgCustomO365Site.png";
    }
}
