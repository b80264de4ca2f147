using System;
using System.Collections.Generic;
using ElriFen.WS.Wrapper;
using ElriFen.WS.Wrapper.Model;
using ElriFen.OutlookIntegration.Model;
using ElriFen.ClientObjectModel.Wrapper;

namespace ElriFen.OutlookIntegration.BL
{
    /// <summary>
    /// The class helper to process lists and libraries settings.
    /// </summary>
    public class ListHelper
    {
        /// <summary>
        /// Gets folder in library list and folder settings.
        /// </summary>
        /// <param name="siteSettings">SharePoint site settings.</param>
        /// <param name="folderName">Folder name.</param>
        /// <param name="siteInfo">Site info.</param>        
        /// <returns>WSFolderItem collection.</returns>
        public List<WSFolderItem> GetWSFolders(SiteSettings siteSettings, string folderName, WSWeb siteInfo)
        {
            // A null siteInfo falls back to the configured site URL; otherwise the sub-site URL
            // from siteInfo is used whenever it differs from the configured one.
            string url = siteInfo == null ? siteSettings.SiteUrl : (siteSettings.SiteUrl == siteInfo.Url ? siteSettings.SiteUrl : siteInfo.Url);
            ListsWrapper service = new ListsWrapper(OIUtility.CreateCredentials(siteSettings), url);
            // The empty second argument is passed unchanged to the wrapper for every folder query
            // made here.
            return service.GetListFolderItems(folderName, string.Empty);
        }

        /// <summary>
        /// Gets folder's sub folders in library.
        /// </summary>
        /// <param name="siteSettings">SharePoint site settings.</param>
        /// <param name="subFolderPath">Folder path.</param>
        /// <param name="listName">List name.</param>
        /// <returns>Sub-folder collection in library.</returns>
        public List<WSFolderItem> GetWSFolderSubFolders(SiteSettings siteSettings, string subFolderPath, string listName)
        {
            // Always queries the configured site URL, so the list named here must live on that
            // site and not on a sub-site.
            string url = siteSettings.SiteUrl;
            ListsWrapper service = new ListsWrapper(OIUtility.CreateCredentials(siteSettings), url);
            return service.GetListFolderSubFolders(listName, string.Empty, subFolderPath);
        }

        /// <summary>
        /// Same body as GetWSFolderSubFolders, so both return the same result for the same
        /// arguments.
        /// </summary>
        public List<WSFolderItem> GetWSFolderSubFolders1(SiteSettings siteSettings, string subFolderPath, string listName)
        {
            string url = siteSettings.SiteUrl;
            ListsWrapper service = new ListsWrapper(OIUtility.CreateCredentials(siteSettings), url);
            return service.GetListFolderSubFolders(listName, string.Empty, subFolderPath);
        }
        /// <summary>
        /// Gets list collection.
        /// </summary>
        /// <param name="siteSettings">Sharepoint site settings.</param>
        /// <returns>WS list collection.</returns>
        public WSLists GetListCollection(SiteSettings siteSettings, WSWeb siteInfo)
        {
            // siteInfo must not be null here, unlike in GetWSFolders, or reading its Url throws.
            string url = siteSettings.SiteUrl == siteInfo.Url ? siteSettings.SiteUrl : siteInfo.Url;

            ListsWrapper service = new ListsWrapper(OIUtility.CreateCredentials(siteSettings), url);
            return service.GetListCollection();
        }

        /// <summary>
        /// Gets a list.
        /// </summary>
        /// <param name="siteSettings">Share point settings.</param>
        /// <param name="listName">List Name.</param>
        /// <returns>Returns list.</returns>
        public WSList GetList(SiteSettings siteSettings, string listName)
        {
            ListsWrapper service = new ListsWrapper(OIUtility.CreateCredentials(siteSettings), siteSettings.SiteUrl);
            return service.GetList(listName);
        }

        #region Sites & Workspcace List

        /// <summary>
        /// Gets sub site collection.
        /// </summary>
        /// <param name="siteSettings">SharePoint site settings.</param>
        /// <param name="siteInfo">Site info.</param>
        /// <returns>Sub-site collection of specified site.</returns>
        public WSWebs GetWebCollection(SiteSettings siteSettings, WSWeb siteInfo)
        {
            // siteInfo must not be null; the sub-sites returned are those under siteInfo's URL
            // when it differs from the configured site.
            string url = siteSettings.SiteUrl == siteInfo.Url ? siteSettings.SiteUrl : siteInfo.Url;
            WebsWrapper service = new WebsWrapper(OIUtility.CreateCredentials(siteSettings), url);
            return service.GetWebCollection();
        }
        
        #endregion
        /// <summary>
        /// Gets content type setting in the list.
        /// </summary>
        /// <param name="siteSettings">SharePoint site settings.</param>
        /// <param name="listName">List Name.</param>
        /// <returns>WSContentTypes.</returns>
        public WSContentTypes GetListContentTypes(SiteSettings siteSettings, string listName)
        {
            // Uses the configured site URL only, so a list on a sub-site is not found through this
            // call.
            ListsWrapper service = new ListsWrapper(OIUtility.CreateCredentials(siteSettings), siteSettings.SiteUrl);
            return service.GetListContentTypes(listName, string.Empty);
        }

        /// <summary>
        /// Gets a content type setting in the list.
        /// </summary>
        /// <param name="siteSettings">SharePoint site settings.</param>
        /// <param name="listName">List Name.</param>
        /// <param name="contentTypeId">Content type id.</param>
        /// <returns>WSContentType.</returns>
        public WSContentType GetListContentType(SiteSettings siteSettings, string listName, string contentTypeId)
        {
            // contentTypeId is passed through unchanged, so it must match the ID format the list
            // reports.
            ListsWrapper service = new ListsWrapper(OIUtility.CreateCredentials(siteSettings), siteSettings.SiteUrl);
            return service.GetListContentType(listName, contentTypeId);
        }

        /// <summary>
        /// Checks whether content types are enabled in the mapped list.
        /// </summary>
        /// <param name="siteSettings">SharePoint site settings.</param>
        /// <param name="folderSettings">Mapping folder settings.</param>
        /// <returns>True if content types are enabled; true when unknown.</returns>
        public bool IsContentTypeEnabled(SiteSettings siteSettings, MappingFolderSettings folderSettings)
        {
            // Defaults to true so that an unknown answer from the server still treats content
            // types as enabled.
            bool isEnabled = true;
            var url = siteSettings.SiteUrl;
            // A null or empty WebUrl keeps the configured site URL; any other differing value
            // redirects the query to the mapped web.
            if (url != folderSettings.WebUrl && !string.IsNullOrEmpty(folderSettings.WebUrl))
            {
                url = folderSettings.WebUrl;
            }

            ClientListsWrapper wrapper = new ClientListsWrapper(url, OIUtility.CreateCredentials(siteSettings));
            // A null result means the state could not be determined, and the default true is kept.
            var enabled = wrapper.IsContentEnabled(folderSettings.ListId);
            if (enabled.HasValue)
            {
                isEnabled = enabled.Value;
            }
            return isEnabled;
        }

        #region in Upload to SharePoint PowerRibbon
        /// <summary>
        /// Gets content type setting in the list.
        /// </summary>
        /// <param name="siteSettings">SharePoint site settings.</param>
        /// <param name="listName">List Name.</param>
        /// <returns>WSContentTypes.</returns>
        public WSContentTypes GetListContentTypesWithNoFolder(SiteSettings siteSettings, string listName)
        {
            WSContentTypes retVal = new WSContentTypes();

            // Reuses GetListContentTypes, so this also queries only the configured site URL.
            foreach (WSContentType contentType in this.GetListContentTypes(siteSettings, listName).ContentTypes)
            {
                // Content types whose ID starts with the resource prefix are left out; all others
                // are copied into a new collection, so the source collection is not changed.
                if (!contentType.ID.StartsWith(StringResources2.GetString(-565572305)))
                {
                    retVal.ContentTypes.Add(contentType);
                }
            }

            return retVal;
        }
        #endregion
    }
}
