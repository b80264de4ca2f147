using System;
using System.Reflection;
using System.Web;
using System.Web.Compilation;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;

using Microsoft.SharePoint;
using Microsoft.SharePoint.WebControls;

namespace ElriFen.OutlookIntegrationService
{
    public static class SettingsPageUtil
    {
        /// <summary>
        /// Compared as a string, since the node id is read by reflection and turned into text.
        /// </summary>
        private const string APPLICATION_PAGE_ID = "2002";

        /// <summary>
        /// Select the sitemap node corresponding to an application page.
        /// </summary>
        public static void SetNavigateIndex(MasterPage master)
        {
            // Get the site map node that corresponds to the "application pages" link in Central Administration
            Type adminMasterType = BuildManager.GetCompiledType("~/_admin/admin.master");
            // The field and type names must match the compiled admin master exactly; if one is
            // absent, GetField returns null and the next call throws.
            FieldInfo idTopNavBarField = adminMasterType.GetField("IdTopNavBar", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.IgnoreCase);
            object idTopNavBar = idTopNavBarField.GetValue(master);

            FieldInfo topSiteMapField = idTopNavBarField.FieldType.GetField("topSiteMap", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.IgnoreCase);
            SiteMapDataSource topSiteMap = topSiteMapField.GetValue(idTopNavBar) as SiteMapDataSource;

            // Work around the lack of public access
            FieldInfo currentSiteMapNodeField = typeof(SPContext).GetField("m_currentNode", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.IgnoreCase);
            // m_currentNode is written straight into the current context; a null node from the
            // search is stored as is.
            currentSiteMapNodeField.SetValue(SPContext.Current, GetApplicationNode(topSiteMap.Provider));
        }

        /// <summary>
        /// Return the sitemap node that corresponds to the "application pages" link in Central Administration.
        /// </summary>
        private static SiteMapNode GetApplicationNode(SiteMapProvider provider)
        {
            // Only the current node and its later siblings are searched; if none matches, null is
            // returned.
            SiteMapNode node = provider.CurrentNode;
            while (node != null)
            {
                // Find the node we want
                PropertyInfo idProperty = node.GetType().GetProperty("Id", BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
                object id = idProperty.GetValue(node, null);
                if (id != null && id.ToString() == APPLICATION_PAGE_ID)
                {
                    break;
                }

                // Keep going
                node = node.NextSibling;
            }

            return node;
        }
    }

}
