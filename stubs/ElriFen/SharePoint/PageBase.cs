// Stand-in for the maker's ElriFen.SharePoint library (not part of this product): the application-page base,
// the elevation helpers, feature title parsing, the central administration tab and the breadcrumb control.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Microsoft.SharePoint;

namespace ElriFen.SharePoint.Components
{
    /// <summary>Keeps the imported namespace in the assembly (an empty namespace is not emitted).</summary>
    internal static class NamespaceMarker
    {
    }
}

namespace ElriFen.SharePoint.Components.Button
{
    internal static class NamespaceMarker
    {
    }
}

namespace ElriFen.SharePoint.Components.Button2010
{
    internal static class NamespaceMarker
    {
    }
}

namespace ElriFen.SharePoint
{
    /// <summary>Base of the application pages: the request's site collection and web.</summary>
    public class PageBase : Page
    {
        public new SPSite Site
        {
            get { return SPContext.Current.Site; }
        }

        public SPWeb Web
        {
            get { return SPContext.Current.Web; }
        }

        /// <summary>Sets the page's texts from its resources; pages override it.</summary>
        protected virtual void SetPageResource()
        {
        }
    }

    public static class SecurityUtility
    {
        public delegate void CodeToRunElevatedWithSite(SPSite site);

        public delegate void CodeToRunElevatedWithWeb(SPWeb web);

        public static void RunWithElevatedPrivileges(SPSecurity.CodeToRunElevated secureCode)
        {
            SPSecurity.RunWithElevatedPrivileges(secureCode);
        }

        /// <summary>Opens the site collection as the system account and runs the code on it.</summary>
        public static void RunWithElevatedPrivileges(Guid siteId, CodeToRunElevatedWithSite secureCode)
        {
            SPSecurity.RunWithElevatedPrivileges(delegate
            {
                using (SPSite site = new SPSite(siteId))
                {
                    secureCode(site);
                }
            });
        }

        public static void RunWithElevatedPrivileges(Guid siteId, Guid webId, CodeToRunElevatedWithWeb secureCode)
        {
            SPSecurity.RunWithElevatedPrivileges(delegate
            {
                using (SPSite site = new SPSite(siteId))
                using (SPWeb web = site.OpenWeb(webId))
                {
                    secureCode(web);
                }
            });
        }

        /// <summary>Reopens the site collection with the system account and runs the code on it.</summary>
        public static void RunWithSystemAccountPrivileges(SPSite site, CodeToRunElevatedWithSite secureCode)
        {
            RunWithElevatedPrivileges(site.ID, secureCode);
        }

        /// <summary>Runs the code as the process (application pool) identity, the system account here.</summary>
        public static void RunWithProcessIdentity(SPSecurity.CodeToRunElevated secureCode)
        {
            SPSecurity.RunWithElevatedPrivileges(secureCode);
        }

        /// <summary>Runs the code so that access denied reaches its own catch instead of the access-denied page.</summary>
        public static void RunWithoutAccessDenied(SPSecurity.CodeToRunElevated secureCode)
        {
            bool catchAccessDenied = SPSecurity.CatchAccessDeniedException;
            SPSecurity.CatchAccessDeniedException = false;
            try
            {
                secureCode();
            }
            finally
            {
                SPSecurity.CatchAccessDeniedException = catchAccessDenied;
            }
        }
    }

    public static class FeatureUtility
    {
        /// <summary>The product description of a feature description (its first line).</summary>
        public static string GetProductDescription(string description)
        {
            return (description ?? string.Empty).Split('\n')[0].Trim();
        }

        /// <summary>Splits a title such as "Product Name 1.2.3.4" into the name and the trailing version.</summary>
        public static void GetProductNameAndVersion(string title, out string name, out string version)
        {
            title = (title ?? string.Empty).Trim();
            int space = title.LastIndexOf(' ');
            Version parsed;
            if (space > 0 && Version.TryParse(title.Substring(space + 1), out parsed))
            {
                name = title.Substring(0, space);
                version = parsed.ToString();
            }
            else
            {
                name = title;
                version = string.Empty;
            }
        }
    }

    public static class CentralAdminPageUtil
    {
        /// <summary>The name under which the selected top tab is kept for the request's master page.</summary>
        public const string SelectedTabKey = "ElriFen.SharePoint.SelectedTab";

        /// <summary>Marks Application Management as the selected central administration tab of the master page.</summary>
        public static void SelectApplicationManagementTab(MasterPage master)
        {
            master.Page.Items[SelectedTabKey] = "ApplicationManagement";
        }
    }
}

namespace ElriFen.SharePoint.WebControls
{
    /// <summary>A breadcrumb: links separated by " &gt; "; an item without URL is plain text.</summary>
    public class SiteNavigatorControl : WebControl
    {
        private readonly System.Collections.Generic.List<HyperLink> items = new System.Collections.Generic.List<HyperLink>();

        /// <summary>Adds the web and the webs above it, from the root down.</summary>
        public void AppendWebNavigatorItem(SPWeb web)
        {
            int position = items.Count;
            for (SPWeb current = web; current != null; current = current.ParentWeb)
            {
                items.Insert(position, new HyperLink { Text = current.Title, NavigateUrl = current.Url });
            }
        }

        public void AppendNavigatorItem(string text, string url)
        {
            items.Add(new HyperLink { Text = text, NavigateUrl = url });
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            for (int index = 0; index < items.Count; index++)
            {
                if (index > 0)
                {
                    writer.Write(" &gt; ");
                }
                if (string.IsNullOrEmpty(items[index].NavigateUrl))
                {
                    writer.WriteEncodedText(items[index].Text);
                }
                else
                {
                    items[index].RenderControl(writer);
                }
            }
        }
    }
}
