/*
 * Loads list-type icons from the assembly's embedded resources into one ImageList. It also maps a
 * list type and SharePoint version to a position in that list. The constructor fills 28 slots in a
 * fixed order and records each slot's position in an index property. GetListImageIndex picks one
 * of those properties for each version and type, and falls back to NoImageIndex when nothing
 * matches. GetListTypeImage and GetStdPicture turn that index into an image and treat any index
 * past the end of the list as no image, so the fallback of 99 yields null. The recorded index
 * fields and the list's contents must stay in step, or lookups return the wrong icon.
 */
using System.Drawing;
using System.Windows.Forms;
using ElriFen.Office;
using ElriFen.OutlookIntegration.Model;

namespace ElriFen.OutlookIntegration.UI
{
    public class ListTypeImageHelper
    {
        /// <summary>
        /// Each index field is assigned only in SetListImageIndexPro or through its public setter.
        /// Its value is meaningful only as a position in myImageList. Until the constructor has
        /// run, every field is 0, which would point at the document library icon.
        /// </summary>
        private int documentLibraryImageIndex;
        private int folderImageIndex;
        private int customListImageIndex;
        private int siteImageIndex;
        private int announcementListImageIndex;
        private int contactsListImageIndex;
        private int tasksListImageIndex;
        private int pictureLibraryImageIndex;
        private int ganttTasksListImageIndex;
        private int agendaListImageIndex;
        private int reportLibraryImageIndex;
        private int assetLibraryImageIndex;
        private int issuesTrackingListImageIndex;
        private int documentLibrary2010ImageIndex;
        private int folder2010ImageIndex;
        private int customList2010ImageIndex;
        private int site2010ImageIndex;
        private int announcementList2010ImageIndex;
        private int contactsList2010ImageIndex;
        private int tasksList2010ImageIndex;
        private int pictureLibrary2010ImageIndex;
        private int ganttTasksList2010ImageIndex;
        private int agendaList2010ImageIndex;
        private int reportLibrary2010ImageIndex;
        private int assetLibrary2010ImageIndex;
        private int issuesTrackingList2010ImageIndex;
        /// <summary>
        /// The error and custom site slots are never returned by GetListImageIndex. These icons are
        /// available only through their own properties.
        /// </summary>
        private int errorImageIndex;
        private int customOISiteImageIndex;

        /// <summary>
        /// Created with the object and filled by the constructor. The index fields describe this
        /// list's order, not the order of whatever list the ImageList setter may later install.
        /// </summary>
        private ImageList myImageList = new ImageList();

        /// <summary>
        /// All slots are loaded eagerly here, so a missing or unreadable resource makes
        /// construction fail instead of producing a helper with gaps.
        /// </summary>
        public ListTypeImageHelper()
        {
            SetListImageIndexPro();
        }

        /// <summary>
        /// Replacing the list does not touch the index fields. A new list must hold images in the
        /// same 0 to 27 order, or every lookup maps to a different icon. A shorter list makes
        /// GetListTypeImage return null for indexes at or beyond its count.
        /// </summary>
        public ImageList ImageList
        {
            get { return myImageList; }
            set { myImageList = value; }
        }

        /// <summary>
        /// Setters on this and the other index properties are not checked against the image count.
        /// A value at or past Images.Count later makes GetListTypeImage return null instead of an
        /// image.
        /// </summary>
        public int DocumentLibraryImageIndex
        {
            get { return documentLibraryImageIndex; }
            set { documentLibraryImageIndex = value; }
        }

        public int FolderImageIndex
        {
            get { return folderImageIndex; }
            set { folderImageIndex = value; }
        }

        public int CustomListImageIndex
        {
            get { return customListImageIndex; }
            set { customListImageIndex = value; }
        }

        public int SiteImageIndex
        {
            get { return siteImageIndex; }
            set { siteImageIndex = value; }
        }

        public int AnnouncementListImageIndex
        {
            get { return announcementListImageIndex; }
            set { announcementListImageIndex = value; }
        }

        public int ContactsListImageIndex
        {
            get { return contactsListImageIndex; }
            set { contactsListImageIndex = value; }
        }

        public int TasksListImageIndex
        {
            get { return tasksListImageIndex; }
            set { tasksListImageIndex = value; }
        }

        public int PictureLibraryImageIndex
        {
            get { return pictureLibraryImageIndex; }
            set { pictureLibraryImageIndex = value; }
        }

        public int GanttTasksListImageIndex
        {
            get { return ganttTasksListImageIndex; }
            set { ganttTasksListImageIndex = value; }
        }
        
        public int AgendaListImageIndex
        {
            get { return agendaListImageIndex; }
            set { agendaListImageIndex = value; }
        }

        public int ReportLibraryImageIndex
        {
            get { return reportLibraryImageIndex; }
            set { reportLibraryImageIndex = value; }
        }

        public int AssetLibraryImageIndex
        {
            get { return assetLibraryImageIndex; }
            set { assetLibraryImageIndex = value; }
        }

        public int IssuesTrackingListImageIndex
        {
            get { return issuesTrackingListImageIndex; }
            set { issuesTrackingListImageIndex = value; }
        }

        public int DocumentLibrary2010ImageIndex
        {
            get { return documentLibrary2010ImageIndex; }
            set { documentLibrary2010ImageIndex = value; }
        }

        public int Folder2010ImageIndex
        {
            get { return folder2010ImageIndex; }
            set { folder2010ImageIndex = value; }
        }

        public int CustomList2010ImageIndex
        {
            get { return customList2010ImageIndex; }
            set { customList2010ImageIndex = value; }
        }

        public int Site2010ImageIndex
        {
            get { return site2010ImageIndex; }
            set { site2010ImageIndex = value; }
        }

        public int AnnouncementList2010ImageIndex
        {
            get { return announcementList2010ImageIndex; }
            set { announcementList2010ImageIndex = value; }
        }

        public int ContactsList2010ImageIndex
        {
            get { return contactsList2010ImageIndex; }
            set { contactsList2010ImageIndex = value; }
        }

        public int TasksList2010ImageIndex
        {
            get { return tasksList2010ImageIndex; }
            set { tasksList2010ImageIndex = value; }
        }

        public int PictureLibrary2010ImageIndex
        {
            get { return pictureLibrary2010ImageIndex; }
            set { pictureLibrary2010ImageIndex = value; }
        }

        public int GanttTasksList2010ImageIndex
        {
            get { return ganttTasksList2010ImageIndex; }
            set { ganttTasksList2010ImageIndex = value; }
        }

        public int AgendaList2010ImageIndex
        {
            get { return agendaList2010ImageIndex; }
            set { agendaList2010ImageIndex = value; }
        }

        public int ReportLibrary2010ImageIndex
        {
            get { return reportLibrary2010ImageIndex; }
            set { reportLibrary2010ImageIndex = value; }
        }

        public int AssetLibrary2010ImageIndex
        {
            get { return assetLibrary2010ImageIndex; }
            set { assetLibrary2010ImageIndex = value; }
        }

        public int IssuesTrackingList2010ImageIndex
        {
            get { return issuesTrackingList2010ImageIndex; }
            set { issuesTrackingList2010ImageIndex = value; }
        }

        public int ErrorImageIndex
        {
            get { return errorImageIndex; }
            set { errorImageIndex = value; }
        }

        public int CustomOISiteImageIndex
        {
            get { return customOISiteImageIndex; }
            set { customOISiteImageIndex = value; }
        }

        /// <summary>
        /// Fixed at 99, which lies beyond the 28 slots loaded by SetListImageIndexPro.
        /// GetListTypeImage therefore reads it as no image, but only while the list holds fewer
        /// than 100 images.
        /// </summary>
        public int NoImageIndex
        {
            get { return 99; }
        }

        /// <summary>
        /// Fills the list in a fixed sequence and sets each index to the position the image was
        /// just added at. Slots 0 to 12 hold the 2007 icons, 13 to 25 the 2010 icons, 26 the error
        /// icon and 27 the custom site icon. Inserting, removing or reordering an Add without
        /// renumbering every later index shifts all following lookups by one.
        /// </summary>
        private void SetListImageIndexPro()
        {
            // Clearing first makes the hard-coded positions valid, because the first Add then
            // lands at 0. Without the clear, any image already in the list would push every slot
            // forward.
            myImageList.Images.Clear();
            // Each resource name is the plugin's resource prefix joined to a name from
            // NameManager. GetManifestResourceStream gives null for a name that is not embedded,
            // and Image.FromStream then throws, aborting the whole load.
            Image imageAdd = Image.FromStream(typeof(ListTypeImageHelper).Assembly.GetManifestResourceStream(PluginIdentity.ResourcePrefix + NameManager.img2007_DocumentLibrary));
            myImageList.Images.Add(imageAdd);
            // Set right after the Add so the number matches the position the image took. The first
            // Add after Clear is position 0, the next is 1, and so on.
            DocumentLibraryImageIndex = 0;
            imageAdd = Image.FromStream(typeof(ListTypeImageHelper).Assembly.GetManifestResourceStream(PluginIdentity.ResourcePrefix + NameManager.img2007_Folder));
            myImageList.Images.Add(imageAdd);
            FolderImageIndex = 1;
            imageAdd = Image.FromStream(typeof(ListTypeImageHelper).Assembly.GetManifestResourceStream(PluginIdentity.ResourcePrefix + NameManager.img2007_CustomList));
            myImageList.Images.Add(imageAdd);
            CustomListImageIndex = 2;
            imageAdd = Image.FromStream(typeof(ListTypeImageHelper).Assembly.GetManifestResourceStream(PluginIdentity.ResourcePrefix + NameManager.img2007_Site));
            myImageList.Images.Add(imageAdd);
            SiteImageIndex = 3;
            imageAdd = Image.FromStream(typeof(ListTypeImageHelper).Assembly.GetManifestResourceStream(PluginIdentity.ResourcePrefix + NameManager.img2007_AnnouncementsList));
            myImageList.Images.Add(imageAdd);
            AnnouncementListImageIndex = 4;
            imageAdd = Image.FromStream(typeof(ListTypeImageHelper).Assembly.GetManifestResourceStream(PluginIdentity.ResourcePrefix + NameManager.img2007_ContactsList));
            myImageList.Images.Add(imageAdd);
            ContactsListImageIndex = 5;
            imageAdd = Image.FromStream(typeof(ListTypeImageHelper).Assembly.GetManifestResourceStream(PluginIdentity.ResourcePrefix + NameManager.img2007_TasksList));
            myImageList.Images.Add(imageAdd);
            TasksListImageIndex = 6;
            imageAdd = Image.FromStream(typeof(ListTypeImageHelper).Assembly.GetManifestResourceStream(PluginIdentity.ResourcePrefix + NameManager.img2007_PictureLibrary));
            myImageList.Images.Add(imageAdd);
            PictureLibraryImageIndex = 7;
            imageAdd = Image.FromStream(typeof(ListTypeImageHelper).Assembly.GetManifestResourceStream(PluginIdentity.ResourcePrefix + NameManager.img2007_GantTasksList));
            myImageList.Images.Add(imageAdd);
            GanttTasksListImageIndex = 8;
            imageAdd = Image.FromStream(typeof(ListTypeImageHelper).Assembly.GetManifestResourceStream(PluginIdentity.ResourcePrefix + NameManager.img2007_AgendaList));
            myImageList.Images.Add(imageAdd);
            AgendaListImageIndex = 9;
            imageAdd = Image.FromStream(typeof(ListTypeImageHelper).Assembly.GetManifestResourceStream(PluginIdentity.ResourcePrefix + NameManager.img2007_ReportLibrary));
            myImageList.Images.Add(imageAdd);
            ReportLibraryImageIndex = 10;
            imageAdd = Image.FromStream(typeof(ListTypeImageHelper).Assembly.GetManifestResourceStream(PluginIdentity.ResourcePrefix + NameManager.img2007_AssetLibrary));
            myImageList.Images.Add(imageAdd);
            AssetLibraryImageIndex = 11;
            imageAdd = Image.FromStream(typeof(ListTypeImageHelper).Assembly.GetManifestResourceStream(PluginIdentity.ResourcePrefix + NameManager.img2007_GantTasksList));
            myImageList.Images.Add(imageAdd);
            IssuesTrackingListImageIndex = 12;

            // The 2010 block starts at 13, directly after the last 2007 slot at 12. Its order
            // mirrors the 2007 block, so a 2010 index is its 2007 counterpart plus 13, for example
            // 2 + 13 = 15 for the custom list.
            imageAdd = Image.FromStream(typeof(ListTypeImageHelper).Assembly.GetManifestResourceStream(PluginIdentity.ResourcePrefix + NameManager.img2010_DocumentLibrary));
            myImageList.Images.Add(imageAdd);
            DocumentLibrary2010ImageIndex = 13;
            // Slot 14 is loaded from the same 2007 folder resource as slot 1, so both indexes show
            // the same picture.
            imageAdd = Image.FromStream(typeof(ListTypeImageHelper).Assembly.GetManifestResourceStream(PluginIdentity.ResourcePrefix + NameManager.img2007_Folder));
            myImageList.Images.Add(imageAdd);
            Folder2010ImageIndex = 14;
            imageAdd = Image.FromStream(typeof(ListTypeImageHelper).Assembly.GetManifestResourceStream(PluginIdentity.ResourcePrefix + NameManager.img2010_CustomList));
            myImageList.Images.Add(imageAdd);
            CustomList2010ImageIndex = 15;
            imageAdd = Image.FromStream(typeof(ListTypeImageHelper).Assembly.GetManifestResourceStream(PluginIdentity.ResourcePrefix + NameManager.img2010_Site));
            myImageList.Images.Add(imageAdd);
            Site2010ImageIndex = 16;
            imageAdd = Image.FromStream(typeof(ListTypeImageHelper).Assembly.GetManifestResourceStream(PluginIdentity.ResourcePrefix + NameManager.img2010_AnnouncementsList));
            myImageList.Images.Add(imageAdd);
            AnnouncementList2010ImageIndex = 17;
            imageAdd = Image.FromStream(typeof(ListTypeImageHelper).Assembly.GetManifestResourceStream(PluginIdentity.ResourcePrefix + NameManager.img2010_ContactsList));
            myImageList.Images.Add(imageAdd);
            ContactsList2010ImageIndex = 18;
            imageAdd = Image.FromStream(typeof(ListTypeImageHelper).Assembly.GetManifestResourceStream(PluginIdentity.ResourcePrefix + NameManager.img2010_TasksList));
            myImageList.Images.Add(imageAdd);
            TasksList2010ImageIndex = 19;
            imageAdd = Image.FromStream(typeof(ListTypeImageHelper).Assembly.GetManifestResourceStream(PluginIdentity.ResourcePrefix + NameManager.img2010_PictureLibrary));
            myImageList.Images.Add(imageAdd);
            PictureLibrary2010ImageIndex = 20;
            imageAdd = Image.FromStream(typeof(ListTypeImageHelper).Assembly.GetManifestResourceStream(PluginIdentity.ResourcePrefix + NameManager.img2010_GantTasksList));
            myImageList.Images.Add(imageAdd);
            GanttTasksList2010ImageIndex = 21;
            imageAdd = Image.FromStream(typeof(ListTypeImageHelper).Assembly.GetManifestResourceStream(PluginIdentity.ResourcePrefix + NameManager.img2010_AgendaList));
            myImageList.Images.Add(imageAdd);
            AgendaList2010ImageIndex = 22;
            imageAdd = Image.FromStream(typeof(ListTypeImageHelper).Assembly.GetManifestResourceStream(PluginIdentity.ResourcePrefix + NameManager.img2010_ReportLibrary));
            myImageList.Images.Add(imageAdd);
            ReportLibrary2010ImageIndex = 23;
            // Slot 24 reuses the 2007 asset library resource already loaded at slot 11.
            imageAdd = Image.FromStream(typeof(ListTypeImageHelper).Assembly.GetManifestResourceStream(PluginIdentity.ResourcePrefix + NameManager.img2007_AssetLibrary));
            myImageList.Images.Add(imageAdd);
            AssetLibrary2010ImageIndex = 24;
            imageAdd = Image.FromStream(typeof(ListTypeImageHelper).Assembly.GetManifestResourceStream(PluginIdentity.ResourcePrefix + NameManager.img2010_IssuesTrackingList));
            myImageList.Images.Add(imageAdd);
            IssuesTrackingList2010ImageIndex = 25;

            
            // The error icon follows the 26 version-specific slots (0 to 25), so it lands at 26.
            imageAdd = Image.FromStream(typeof(ListTypeImageHelper).Assembly.GetManifestResourceStream(PluginIdentity.ResourcePrefix + NameManager.imgError));
            myImageList.Images.Add(imageAdd);
            ErrorImageIndex = 26;
            // custom o365 site
            imageAdd = Image.FromStream(typeof(ListTypeImageHelper).Assembly.GetManifestResourceStream(PluginIdentity.ResourcePrefix + NameManager.imgCustomO365Site));
            // The last Add makes the list 28 images long. That count is what GetListTypeImage
            // compares against, and it keeps NoImageIndex out of range.
            myImageList.Images.Add(imageAdd);
            CustomOISiteImageIndex = 27;
        }

        /// <summary>
        /// Converts the raw base type text to a SupportedListType through
        /// OIListType.GetSupportedType. It then resolves the index exactly as the enum overload
        /// does, so it has the same fallback to NoImageIndex.
        /// </summary>
        public int GetListImageIndex(string baseTypeString, SharePointVersion version)
        {
            SupportedListType supportedListType = OIListType.GetSupportedType(baseTypeString);

            return GetListImageIndex(supportedListType, version);
        }

        /// <summary>
        /// Chooses the icon position in two steps: first by version, then by list type within that
        /// version. Any version other than 2007 or 2010, or any type without a case, ends at
        /// NoImageIndex. For example, SharePoint2010 with DocumentLibrary returns 13, and
        /// SharePoint2007 with DocumentLibrary returns 0.
        /// </summary>
        public int GetListImageIndex(SupportedListType supportedListType, SharePointVersion version)
        {
            switch (version) 
            {
                // This inner switch has no default. A type it does not list, such as a folder,
                // leaves the switch, hits the break and reaches the final return of NoImageIndex.
                case SharePointVersion.SharePoint2007:
                    switch (supportedListType)
                    {
                        case SupportedListType.CustomList:
                            return CustomListImageIndex;
                        case SupportedListType.DocumentLibrary:
                            return DocumentLibraryImageIndex;
                        case SupportedListType.AnnouncementsList:
                            return AnnouncementListImageIndex;
                        case SupportedListType.ContactsList:
                            return ContactsListImageIndex;
                        case SupportedListType.TasksList:
                            return TasksListImageIndex;
                        case SupportedListType.PictureLibrary:
                            return PictureLibraryImageIndex;
                        case SupportedListType.GanttTasksList:
                            return GanttTasksListImageIndex;
                        case SupportedListType.AgendaList:
                            return AgendaListImageIndex;
                        case SupportedListType.ReportLibrary:
                            return ReportLibraryImageIndex;
                        case SupportedListType.AssetLibrary:
                            return AssetLibraryImageIndex;
                        case SupportedListType.IssuesTrackingList:
                            return IssuesTrackingListImageIndex;
                    }
                    // Reached only when the 2007 inner switch matched no case. Control then goes
                    // to the method's last line.
                    break;
                
                // Covers the same eleven list types as the 2007 branch, but with the 2010 indexes
                // 13 to 25. It excludes 14, since the folder slot is never returned here.
                case SharePointVersion.SharePoint2010:
                    switch (supportedListType)
                    {
                        // In the 2010 branch the fallback is an explicit default instead of the
                        // shared return below. Both give the same result.
                        default:
                            return NoImageIndex;
                        case SupportedListType.CustomList:
                            return CustomList2010ImageIndex;
                        case SupportedListType.DocumentLibrary:
                            return DocumentLibrary2010ImageIndex;
                        case SupportedListType.AnnouncementsList:
                            return AnnouncementList2010ImageIndex;
                        case SupportedListType.ContactsList:
                            return ContactsList2010ImageIndex;
                        case SupportedListType.TasksList:
                            return TasksList2010ImageIndex;
                        case SupportedListType.PictureLibrary:
                            return PictureLibrary2010ImageIndex;
                        case SupportedListType.GanttTasksList:
                            return GanttTasksList2010ImageIndex;
                        case SupportedListType.AgendaList:
                            return AgendaList2010ImageIndex;
                        case SupportedListType.ReportLibrary:
                            return ReportLibrary2010ImageIndex;
                        case SupportedListType.AssetLibrary:
                            return AssetLibrary2010ImageIndex;
                        case SupportedListType.IssuesTrackingList:
                            return IssuesTrackingList2010ImageIndex;
                    }
                    // Unreachable in practice, because every path in the 2010 inner switch
                    // returns. The break only ends the case section.
                    break;
            }
            
            // Shared fallback for unknown versions and for unmatched 2007 types. With 28 loaded
            // images, 99 is out of range, so GetListTypeImage turns it into null.
            return NoImageIndex;
        }

        /// <summary>
        /// Returns null when no icon exists for the type and version, so callers must handle that.
        /// Otherwise the list image is converted to an OLE picture for the Office UI; the image list
        /// gives a new bitmap on each access, which is released once converted.
        /// </summary>
        public stdole.StdPicture GetStdPicture(SupportedListType supportedListType, SharePointVersion version)
        {
            // The using block disposes the bitmap after conversion. A null image is allowed in a
            // using statement and simply skips disposal. Example: SharePoint2007 with a type that
            // has no case gives index 99, then a null image, then a null result without calling
            // ConvertImage.
            using (Image img = GetListTypeImage(supportedListType, version))
                return img == null ? null : (stdole.StdPicture)ConvertImage.Convert(img);
        }

        /// <summary>
        /// Bridges an index to an actual image. The range check treats NoImageIndex, or any stale
        /// index left after the list was replaced, as no image instead of letting the collection
        /// throw.
        /// </summary>
        private Image GetListTypeImage(SupportedListType supportedListType, SharePointVersion version)
        {
            // Goes through the enum overload, so the version and type rules and the NoImageIndex
            // fallback all apply here.
            int index = GetListImageIndex(supportedListType, version);
            // Only the upper bound is checked. An index set negative through a public setter
            // passes this test and fails inside the Images indexer.
            return index < ImageList.Images.Count ? ImageList.Images[index] : null;
        }
    }
}
