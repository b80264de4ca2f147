/*
 * Models a site in a tree of destination webs, each holding its destination lists, its child webs
 * and a link to its parent web. GetDestinationWeb finds a descendant web by ID recursively,
 * GetDestinationList looks only among this web's own lists, and GetDestinationFolder first finds
 * the list and then asks that list for the folder. Contains and Remove work on this web's lists by
 * ID.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using ElriFen.Common.Xml;

namespace ElriFen.OutlookIntegration.Common.Model
{
    /// <summary>
    /// Outlook可见的目标站点的信息
    /// </summary>
    [Serializable]
    public class DestinationWeb
    {
        #region Fields and Constants
        private string id;
        private string title;
        private string url;
        private string serverRelativeUrl;
        private bool available;
        private bool isRootWeb;
        /// <summary>
        /// Both collections start empty and non-null; Count, Contains and Remove read Lists
        /// directly, so setting it to null makes them throw.
        /// </summary>
        private List<DestinationList> lists = new List<DestinationList>();
		private List<DestinationWeb> subWebs = new List<DestinationWeb>();
	    
        /// <summary>
        /// DestinationWeb的父Web节点的ID
        /// </summary>
        private string parentId;
        /// <summary>
        /// Object link to the parent, kept alongside the string parentId; only the ID survives XML
        /// serialization.
        /// </summary>
        private DestinationWeb parentWeb;
        #endregion

        #region Constructors
        public DestinationWeb() { }

        /// <summary>
        /// 构造destination web info
        /// </summary>
        /// <param name="id">指定的Web唯一标识符</param>
        /// <param name="title">指定的Web显示的名称</param>
        public DestinationWeb(string id, string title, string url) {
            this.id = id;
            this.title = title;
            this.url = url;
        }

        /// <summary>
        /// 构造 destination web info
        /// </summary>
        /// <param name="id">web的ID</param>
        /// <param name="title">web的标题</param>
        /// <param name="url">web完整的url地址</param>
        /// <param name="serverRelativeUrl">相对于站点集的相对url地址  对于根站点的子站点为/xx对于根站点为/</param>
        public DestinationWeb(string id, string title, string url,string serverRelativeUrl) {
            this.id = id;
            this.title = title;
            this.url = url;
            this.serverRelativeUrl = serverRelativeUrl;
        }
        #endregion

        #region Accessors and Mutators
        /// <summary>
        /// 获取目标Web的ID
        /// </summary>
        public string ID
        {
            get { return id; }
            set { id = value; }
        }
        /// <summary>
        /// 获取或设置目标Web显示的名称
        /// </summary>
        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        /// <summary>
        /// 获取目标Web完整的URL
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

        /// <summary>
        /// 获取本站点下所有可见的目标列表
        /// </summary>
        public List<DestinationList> Lists
        {
            get { return lists; }
            set { lists = value; }
        }

        public bool Available { 
            get { return available; } 
            set { available = value; } 
        }

        public bool IsRootWeb {
            get { return isRootWeb; }
            set { isRootWeb = value; }
        }

        /// <summary>
        /// 获取目标列表的数目
        /// </summary>
        public int Count
        {
            // Reads Lists.Count, so it reflects lists added or removed through the Lists property
            // as well.
            get { return Lists.Count; }
        }
        /// <summary>
        /// DestinationWeb的父Web节点的ID
        /// </summary>
        public string ParentID {
            get { return parentId; }
            set { parentId = value; }
        }
        /// <summary>
        /// Excluded from XML so the parent-child cycle is not serialized; under XmlSerializer a web
        /// read back from XML has a null ParentWeb until it is set again, while ParentID is kept.
        /// </summary>
        [XmlIgnore()]
        public DestinationWeb ParentWeb
        {
            get { return parentWeb; }
            set { parentWeb = value; }
        }

        public List<DestinationWeb> SubWebs
        {
            get { return subWebs; }
            set { subWebs = value; }
        }

        #endregion

        #region Methods


        /// <summary>
        /// Compares each list's ID with list.ID using ==. The argument must be non-null whenever
        /// Lists has entries, since list.ID is read inside the loop.
        /// </summary>
        public bool Contains(DestinationList list)
        {
            bool ret = false;
            if (Count > 0)
            {
                foreach (DestinationList l in Lists)
                {
                    if (l.ID == list.ID)
                    {
                        ret = true;
                        break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Same scan as the overload above but matching a bare ID; an empty Lists returns false
        /// without looking at listId.
        /// </summary>
        public bool Contains(string listId)
        {
            bool ret = false;
            if (Count > 0)
            {
                foreach (DestinationList l in Lists)
                {
                    if (l.ID == listId)
                    {
                        ret = true;
                        break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Removes only the first list whose ID matches. The break right after List.Remove ends the
        /// foreach before the enumerator advances, which would otherwise throw because the list has
        /// changed.
        /// </summary>
        public bool Remove(string listId)
        {
            bool ret = false;
            foreach (DestinationList l in Lists)
            {
                if (l.ID == listId)
                {
                    ret = Lists.Remove(l);
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// 根据OutlookWebInfo类的ID递归查找子目标站点
        /// 理论上不会出现具有同样的OutlookWebInfo的ID 但具有不同的DestinateWebInfo的ID
        /// 所以未遍历所有Web
        /// </summary>
        /// <param name="webID">OutlookWebInfo类的唯一ID标识符</param>
        /// <returns>该WebID对应的目标Web</returns>
        public DestinationWeb GetDestinationWeb(string webID)
        {
            // Looks only among descendants, never at this web's own ID. Each child web is tested
            // ignoring case; if it does not match, its own subtree is searched before the next
            // sibling, so the first match in depth-first order wins. A null or empty webID gives
            // null.
            DestinationWeb ret = null;

            if (!string.IsNullOrEmpty(webID) && this.SubWebs != null)
            {
                foreach (DestinationWeb web in this.SubWebs)
                {
                    ret = webID.Equals(web.ID, StringComparison.OrdinalIgnoreCase) ? web : web.GetDestinationWeb(webID);
                    if (ret != null) break;
                }
            }
            return ret;
        }

        /// <summary>
        /// 根据DestinationList类的ID查找目标列表
        /// </summary>
        /// <param name="listID">DestinationList类的唯一ID标识符</param>
        /// <returns>该listID对应的目标列表</returns>
        public DestinationList GetDestinationList(string listID)
        {
            DestinationList ret = null;

            // Scans only this web's direct lists, and string.Equals here is case-sensitive, unlike
            // the case-insensitive web and folder searches.
            if (!string.IsNullOrEmpty(listID) && this.Lists != null)
            {
                foreach (DestinationList dl in this.Lists)
                {
                    if (listID.Equals(dl.ID))
                    {
                        ret = dl;
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// 递归查找子目标文件夹
        /// </summary>
        /// <param name="listID">listID OutlookListInfo类的唯一ID标识符</param>
        /// <param name="folderID">folderID OutlookFolderInfo类的唯一ID标识符</param>
        /// <returns></returns>
        public DestinationFolder GetDestinationFolder(string listID, string folderID)
        {
            DestinationFolder ret = null;

            // Returns null when no direct list has listID; otherwise the folder search is handed
            // to that list's own GetDestinationFolder.
            DestinationList list = GetDestinationList(listID);
            if (list != null)
            {
                ret = list.GetDestinationFolder(folderID);
            }
            return ret;
        }

        #endregion

    }
}
