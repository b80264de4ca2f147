/*
 * Represents a site as a tree of DestinationWeb objects and finds a web, list or folder by ID by
 * walking that tree. Each lookup builds on the one before it: finding a folder first finds its
 * list, and finding a list first finds its web. Web lookup searches Webs. Whenever a step finds
 * nothing, the result is null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ElriFen.OutlookIntegration.Common.Model
{
    [Serializable]
    public class DestinationSite
    {
        #region public attributes

        /// <summary>
        /// Compares each top-level web's ID case-insensitively; when it doesn't match, the search
        /// goes into that web's own GetDestinationWeb. It stops at the first non-null result, so a
        /// match inside an earlier web's subtree wins over later webs. Returns null for a null or
        /// empty webID or a null Webs list.
        /// </summary>
        public DestinationWeb GetDestinationWeb(String webID)
        {
            DestinationWeb web = null;

            if (!String.IsNullOrEmpty(webID) && Webs != null)
            {
                foreach (DestinationWeb subWeb in Webs)
                {
                    web = (webID.Equals(subWeb.ID, StringComparison.OrdinalIgnoreCase) ? subWeb : subWeb.GetDestinationWeb(webID));

                    if (web != null)
                    {
                        break;
                    }
                }
            }

            return web;
        }

        /// <summary>
        /// Returns null when the parent web is not found, without asking any web for the list.
        /// </summary>
        public DestinationList GetDestinationList(String parentWebID, String listID)
        {
            DestinationList list = null;
            DestinationWeb web = GetDestinationWeb(parentWebID);

            if (web != null)
            {
                list = web.GetDestinationList(listID);
            }

            return list;
        }

        public DestinationFolder GetDestinationFolder(String parentWebID, String parentListID, String folderID)
        {
            DestinationFolder folder = null;
            DestinationList list = GetDestinationList(parentWebID, parentListID);
            if (list != null)
            {
                folder = list.GetDestinationFolder(folderID);
            }

            return folder;
        }
        #endregion

        #region public properties

        public String ID
        {
            get { return id; }
            set { id = value; }
        }

        public String Title
        {
            get { return title; }
            set { title = value; }
        }

        public String Url
        {
            get { return url; }
            set { url = value; }
        }

        /// <summary>
        /// True as soon as any web reports Available; false for an empty Webs list.
        /// </summary>
        public Boolean Available
        {
            get 
            {
                Boolean available = false;
                foreach (DestinationWeb web in Webs)
                {
                    if (web.Available)
                    {
                        available = true;
                        break;
                    }
                }
                return available;
            }
        }

        public List<DestinationWeb> Webs
        {
            get { return webs; }
            set { webs = value; }
        }

        public Int32 Count
        {
            get { return Webs.Count; }
        }

        #endregion

        #region private attributes

        private String id;
        private String title;
        private String url;
        List<DestinationWeb> webs = new List<DestinationWeb>();

        #endregion
    }
}
