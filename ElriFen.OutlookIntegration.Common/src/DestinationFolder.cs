/*
 * A node in a tree of destination folders: each folder carries its identifiers, URLs and
 * availability, a list of subfolders and a back-reference to its parent. GetDestinationFolder
 * walks the subtree depth-first to find a folder by ID.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ElriFen.OutlookIntegration.Common.Model
{
    [System.Serializable]
    public class DestinationFolder
    {
        private string id;
        private string name;
        private string internalName;
        private string url;
        private string serverRelativeUrl;
        private int itemId;
        private string parentListId;
        private string parentFolderId;
        private bool available;
        private DestinationFolder parentFolder;
        /// <summary>
        /// Starts empty and non-null; GetDestinationFolder still tolerates a null list set through
        /// the property.
        /// </summary>
        private List<DestinationFolder> subFolders = new List<DestinationFolder>();

        /// <summary>
        /// 获取目标文件夹的ID
        /// </summary>
        public string ID
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// 获取或设置目标文件夹显示的名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// 获取文件夹的内部名称
        /// </summary>
        public string InternalName
        {
            get { return internalName; }
            set { internalName = value; }
        }

        /// <summary>
        /// 获取目标文件夹的URL
        /// </summary>
        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        public string ServerRelativeUrl
        {
            get { return serverRelativeUrl; }
            set { serverRelativeUrl = value; }
        }

        public int ItemID
        {
            get { return itemId; }
            set { itemId = value; }
        }

        public string ParentListID
        {
            get { return parentListId; }
            set { parentListId = value; }
        }

        public string ParentFolderID
        {
            get { return parentFolderId; }
            set { parentFolderId = value; }
        }

        public bool Available
        {
            get { return available; }
            set { available = value; }
        }
        /// <summary>
        /// Left out of XML serialization so the child-to-parent cycle is not written; under
        /// XmlSerializer a tree read back from XML has null parents until they are linked again.
        /// </summary>
        [XmlIgnore]
        public DestinationFolder ParentFolder
        {
            get { return parentFolder; }
            set { parentFolder = value; }
        }

        public List<DestinationFolder> SubFolders
        {
            get { return subFolders; }
            set { subFolders = value; }
        }

        /// <summary>
        /// 通过OutlookFolderInfo类的ID查找子目标文件夹
        /// </summary>
        /// <param name="folderID">OutlookFolderInfo类的唯一ID标识符</param>
        /// <returns>该folderID对应的目标文件夹</returns>
        public DestinationFolder GetDestinationFolder(string folderID)
        {
            // Searches only descendants, not this folder itself. For each direct subfolder in
            // order, it returns that subfolder if its ID matches ignoring case, otherwise the
            // first match inside it; the first hit ends the loop. Example: with children A
            // (holding X) and B, searching for "x" checks A, then X, and returns X without
            // visiting B.
            DestinationFolder ret = null;

            // A null or empty ID returns null at once, and a null SubFolders list is treated as
            // empty.
            if (!string.IsNullOrEmpty(folderID) && this.SubFolders != null)
            {
                foreach (DestinationFolder df in this.SubFolders)
                {
                    ret = folderID.Equals(df.ID, System.StringComparison.OrdinalIgnoreCase) ? df : df.GetDestinationFolder(folderID);
                    if (ret != null) break;
                }
            }
            return ret;
        }

    }
}
