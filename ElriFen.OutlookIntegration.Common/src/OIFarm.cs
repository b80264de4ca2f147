/*
 * Represents a farm identified by ID and Url and holds the list of OISite objects under it, with
 * lookup by site ID and helpers to add and remove sites.
 */
using System;
using System.Collections.Generic;

namespace ElriFen.OutlookIntegration.Common.Model
{
    /// <summary>
    /// Represents a MOSS Server.
    /// </summary>
    public class OIFarm
    {
        #region Constructs
        public OIFarm()
        {
        }

        public OIFarm(string id, string url)
        {
            this.id = id;
            this.url = url;
        }
        #endregion

        #region Property

        List<OISite> sites = new List<OISite>();

        public List<OISite> Sites
        {
            get { return sites; }
            set { sites = value; }
        }

        private String id;

        public String ID
        {
            get { return id; }
            set { id = value; }
        }
        private String url;

        public String Url
        {
            get { return url; }
            set { url = value; }
        }

        public int OISiteCount
        {
            get { return Sites.Count; }
        }

        #endregion

        #region Methods
        
        /// <summary>
        /// Case-insensitive match on site ID where the first hit wins; a null or empty siteID
        /// returns null.
        /// </summary>
        public OISite GetOISite(string siteID)
        {
            OISite searchedSite = null;
            if (!string.IsNullOrEmpty(siteID))
            {
                foreach (OISite site in Sites)
                {
                    if (siteID.Equals(site.ID, StringComparison.OrdinalIgnoreCase))
                    {
                        searchedSite = site;
                        break;
                    }
                }
            }
            return searchedSite;
        }

        /// <summary>
        /// Appends without checking for a site with the same ID, and GetOISite would then return
        /// only the first of them.
        /// </summary>
        public void AddOISite(OISite site)
        {
            Sites.Add(site);
        }

        /// <summary>
        /// List.Remove takes out the first element equal to site and does nothing when it is
        /// absent.
        /// </summary>
        public void DeleteOISite(OISite site)
        {
            Sites.Remove(site);
        }
        #endregion
    }
}
