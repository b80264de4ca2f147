// Stand-in for SharePoint's SPSite, SPWeb, SPContext, SPSecurity and users: the in-memory site collections and webs.
// The current user is the system account inside SPSecurity.RunWithElevatedPrivileges, else the signed-in user of
// HttpContext.Current (the host sets HttpContext.User); SPContext is the web that the request URL falls under.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI.WebControls.WebParts;
using Microsoft.SharePoint.Administration;
using Microsoft.SharePoint.Utilities;
using Microsoft.SharePoint.WebPartPages;

namespace Microsoft.SharePoint
{
    public class SPException : Exception
    {
        public SPException(string message)
            : base(message)
        {
        }
    }

    public static class SPSecurity
    {
        public delegate void CodeToRunElevated();

        [ThreadStatic]
        private static int elevation;

        [ThreadStatic]
        private static bool accessDeniedKept;

        /// <summary>True (the default) when SharePoint turns access denied into its access-denied page.</summary>
        public static bool CatchAccessDeniedException
        {
            get { return !accessDeniedKept; }
            set { accessDeniedKept = !value; }
        }

        /// <summary>Runs the code as the system account.</summary>
        public static void RunWithElevatedPrivileges(CodeToRunElevated secureCode)
        {
            // Unlike SharePoint, elevation here does not change the identity bound to SPSite or
            // SPWeb objects. It only makes CurrentLoginName report the system account on this
            // thread until the delegate returns, so objects opened before the call also pass every
            // permission check while inside it.
            elevation++;
            try
            {
                secureCode();
            }
            finally
            {
                elevation--;
            }
        }

        /// <summary>The login of the current user: the system account when elevated, null when anonymous.</summary>
        internal static string CurrentLoginName
        {
            get
            {
                if (elevation > 0)
                {
                    return SPUser.SystemLoginName;
                }
                HttpContext context = HttpContext.Current;
                if (context != null && context.User != null && context.User.Identity.IsAuthenticated)
                {
                    return context.User.Identity.Name;
                }
                return null;
            }
        }
    }

    public class SPContext
    {
        private const string ItemKey = "Microsoft.SharePoint.SPContext";

        /// <summary>The current site-map node; set by pages through reflection.</summary>
        private SiteMapNode m_currentNode;

        private SPContext(SPSite site, SPWeb web)
        {
            Site = site;
            Web = web;
        }

        public static SPContext Current
        {
            get { return GetContext(HttpContext.Current); }
        }

        /// <summary>The site and web that the request URL falls under; null without a request or a site for it.</summary>
        public static SPContext GetContext(HttpContext context)
        {
            if (context == null || SPFarm.Local == null)
            {
                return null;
            }
            SPContext current = context.Items[ItemKey] as SPContext;
            if (current == null)
            {
                Uri url = context.Request.Url;
                SPSite site = SPFarm.Local.FindSite(url);
                if (site == null)
                {
                    return null;
                }
                current = new SPContext(site, site.FindWeb(Uri.UnescapeDataString(url.AbsolutePath)));
                context.Items[ItemKey] = current;
            }
            return current;
        }

        public SPSite Site { get; private set; }

        public SPWeb Web { get; private set; }
    }

    public class SPUserToken
    {
        internal SPUserToken()
        {
        }
    }

    public class SPUser
    {
        internal const string SystemLoginName = "SHAREPOINT\\system";

        internal SPUser(int id, string loginName, string name)
        {
            ID = id;
            LoginName = loginName;
            Name = name;
        }

        public int ID { get; private set; }

        public string LoginName { get; private set; }

        public string Name { get; set; }

        public bool IsSiteAdmin { get; set; }

        public SPUserToken UserToken
        {
            // Returns a new empty token that carries no identity, unlike SharePoint, whose token
            // identifies this user.
            get { return new SPUserToken(); }
        }

        internal static SPUser CreateSystemAccount()
        {
            SPUser user = new SPUser(1073741823, SystemLoginName, "System Account");
            user.IsSiteAdmin = true;
            return user;
        }
    }

    /// <summary>The users of a site collection.</summary>
    public class SPUserCollection : IEnumerable<SPUser>
    {
        private readonly List<SPUser> users = new List<SPUser>();

        internal SPUserCollection()
        {
        }

        /// <summary>Throws when the site collection has no such user.</summary>
        public SPUser this[string loginName]
        {
            get
            {
                SPUser user = Find(loginName);
                if (user == null)
                {
                    throw new SPException("User cannot be found.");
                }
                return user;
            }
        }

        internal SPUser Find(string loginName)
        {
            foreach (SPUser user in users)
            {
                if (string.Equals(user.LoginName, loginName, StringComparison.OrdinalIgnoreCase))
                {
                    return user;
                }
            }
            return null;
        }

        internal SPUser Ensure(string loginName)
        {
            SPUser user = Find(loginName);
            if (user == null)
            {
                string name = loginName.Substring(loginName.LastIndexOf('\\') + 1);
                user = new SPUser(users.Count + 1, loginName, name);
                users.Add(user);
            }
            return user;
        }

        public IEnumerator<SPUser> GetEnumerator()
        {
            return users.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class SPTimeZone
    {
        public DateTime UTCToLocalTime(DateTime date)
        {
            // Converts with the server's local time zone, unlike SharePoint, which uses the web's
            // regional time zone setting.
            return DateTime.SpecifyKind(date, DateTimeKind.Utc).ToLocalTime();
        }
    }

    public class SPRegionalSettings
    {
        public SPTimeZone TimeZone
        {
            get { return new SPTimeZone(); }
        }
    }

    /// <summary>
    /// A site collection. Every SPSite opened for the same collection shares its webs, users and features;
    /// Dispose releases nothing, so objects the code disposes stay usable.
    /// </summary>
    public class SPSite : IDisposable
    {
        private SPWebApplication webApplication;
        private SPWeb rootWeb;
        private SPFeatureCollection features;
        private SPUserCollection users;

        internal SPSite(SPWebApplication application, string serverRelativeUrl)
        {
            ID = Guid.NewGuid();
            webApplication = application;
            ServerRelativeUrl = serverRelativeUrl;
            users = new SPUserCollection();
            features = new SPFeatureCollection(this);
            rootWeb = new SPWeb(this, null, serverRelativeUrl);
            PortalName = string.Empty;
        }

        public SPSite(Guid id)
        {
            Open(SPFarm.Local == null ? null : SPFarm.Local.FindSite(id), id.ToString());
        }

        /// <summary>Opens the site collection with a user's token; the stand-in does not track that user.</summary>
        public SPSite(Guid id, SPUserToken userToken)
            : this(id)
        {
        }

        /// <summary>Opens the site collection that the absolute URL falls under.</summary>
        public SPSite(string requestUrl)
        {
            Open(SPFarm.Local == null ? null : SPFarm.Local.FindSite(new Uri(requestUrl)), requestUrl);
        }

        private void Open(SPSite site, string name)
        {
            if (site == null)
            {
                throw new System.IO.FileNotFoundException("The site " + name + " could not be found.");
            }
            ID = site.ID;
            ServerRelativeUrl = site.ServerRelativeUrl;
            PortalName = site.PortalName;
            webApplication = site.webApplication;
            rootWeb = site.rootWeb;
            features = site.features;
            users = site.users;
        }

        public Guid ID { get; private set; }

        public string ServerRelativeUrl { get; private set; }

        public string PortalName { get; set; }

        public string Url
        {
            get { return webApplication.Url + ServerRelativeUrl.TrimEnd('/'); }
        }

        public SPWebApplication WebApplication
        {
            get { return webApplication; }
        }

        public SPWeb RootWeb
        {
            get { return rootWeb; }
        }

        public SPFeatureCollection Features
        {
            get { return features; }
        }

        internal SPUserCollection Users
        {
            get { return users; }
        }

        public SPWebCollection AllWebs
        {
            get
            {
                List<SPWeb> all = new List<SPWeb>();
                rootWeb.CollectWebs(all);
                return new SPWebCollection(all, null);
            }
        }

        public SPWeb OpenWeb()
        {
            // Always returns the root web, unlike SharePoint, where the parameterless OpenWeb
            // returns the web that the URL given to the SPSite constructor falls under.
            return rootWeb;
        }

        public SPWeb OpenWeb(Guid gWebId)
        {
            return AllWebs[gWebId];
        }

        public SPList GetCatalog(SPListTemplateType typeCatalog)
        {
            return rootWeb.GetCatalog(typeCatalog);
        }

        /// <summary>The deepest web whose URL is a prefix of the server-relative path.</summary>
        internal SPWeb FindWeb(string path)
        {
            SPWeb web = rootWeb;
            bool descended = true;
            while (descended)
            {
                descended = false;
                foreach (SPWeb child in web.Webs)
                {
                    if (SPUrl.IsUnder(path, child.ServerRelativeUrl))
                    {
                        web = child;
                        descended = true;
                        break;
                    }
                }
            }
            return web;
        }

        public void Dispose()
        {
        }
    }

    public class SPWebCollection : IEnumerable<SPWeb>
    {
        private readonly List<SPWeb> webs;
        private readonly SPWeb parent;

        internal SPWebCollection(List<SPWeb> webs, SPWeb parent)
        {
            this.webs = webs;
            this.parent = parent;
        }

        public int Count
        {
            get { return webs.Count; }
        }

        public SPWeb this[Guid id]
        {
            get
            {
                foreach (SPWeb web in webs)
                {
                    if (web.ID == id)
                    {
                        return web;
                    }
                }
                throw new System.IO.FileNotFoundException("The web " + id + " could not be found.");
            }
        }

        /// <summary>Creates a subweb of the parent web at a URL relative to it.</summary>
        public SPWeb Add(string strWebUrl)
        {
            SPWeb web = new SPWeb(parent.Site, parent, SPUrl.Combine(parent.ServerRelativeUrl, strWebUrl.Trim('/')));
            webs.Add(web);
            return web;
        }

        public IEnumerator<SPWeb> GetEnumerator()
        {
            return new List<SPWeb>(webs).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>A web; one shared object per web, so repeated reads reach the same lists and property bag.</summary>
    public class SPWeb : IDisposable
    {
        private readonly SPSite site;
        private readonly SPWeb parentWeb;
        private readonly List<SPWeb> subwebs = new List<SPWeb>();
        private readonly SPListCollection lists;
        private readonly SPPropertyBag properties = new SPPropertyBag();
        private readonly SPRoleDefinitionCollection roleDefinitions;
        private readonly SPRoleAssignmentCollection roleAssignments = new SPRoleAssignmentCollection();
        private readonly Dictionary<string, SPWebPartPage> pages = new Dictionary<string, SPWebPartPage>(StringComparer.OrdinalIgnoreCase);

        internal SPWeb(SPSite site, SPWeb parentWeb, string serverRelativeUrl)
        {
            this.site = site;
            this.parentWeb = parentWeb;
            ID = Guid.NewGuid();
            ServerRelativeUrl = serverRelativeUrl;
            Title = string.Empty;
            lists = new SPListCollection(this);
            roleDefinitions = parentWeb == null ? new SPRoleDefinitionCollection() : parentWeb.RoleDefinitions;
        }

        public Guid ID { get; private set; }

        public string Title { get; set; }

        public string ServerRelativeUrl { get; private set; }

        public string Url
        {
            get { return site.WebApplication.Url + ServerRelativeUrl.TrimEnd('/'); }
        }

        public SPSite Site
        {
            get { return site; }
        }

        public SPWeb ParentWeb
        {
            get { return parentWeb; }
        }

        public bool IsRootWeb
        {
            get { return parentWeb == null; }
        }

        public bool AllowUnsafeUpdates { get; set; }

        public SPWebCollection Webs
        {
            get { return new SPWebCollection(subwebs, this); }
        }

        public SPListCollection Lists
        {
            get { return lists; }
        }

        public SPPropertyBag Properties
        {
            get { return properties; }
        }

        public SPUserCollection AllUsers
        {
            // AllUsers and SiteUsers give the same collection in this stub, while SharePoint keeps
            // them as different sets of users.
            get { return site.Users; }
        }

        public SPUserCollection SiteUsers
        {
            get { return site.Users; }
        }

        /// <summary>The signed-in user (a user of the site collection, or one it does not know), or null.</summary>
        public SPUser CurrentUser
        {
            get
            {
                string login = SPSecurity.CurrentLoginName;
                if (login == null)
                {
                    return null;
                }
                if (login == SPUser.SystemLoginName)
                {
                    return SPUser.CreateSystemAccount();
                }
                return site.Users.Find(login) ?? new SPUser(0, login, login.Substring(login.LastIndexOf('\\') + 1));
            }
        }

        /// <summary>The role definitions, shared with the parent web.</summary>
        public SPRoleDefinitionCollection RoleDefinitions
        {
            get { return roleDefinitions; }
        }

        /// <summary>The root web's own role assignments; subwebs inherit their parent's.</summary>
        public SPRoleAssignmentCollection RoleAssignments
        {
            get { return parentWeb == null ? roleAssignments : parentWeb.RoleAssignments; }
        }

        public SPRegionalSettings RegionalSettings
        {
            get { return new SPRegionalSettings(); }
        }

        public SPUser EnsureUser(string logonName)
        {
            if (string.IsNullOrEmpty(logonName))
            {
                throw new SPException("The user does not exist or is not unique.");
            }
            // Adds any non-empty login without resolving it, unlike SharePoint, which throws when
            // the name cannot be resolved to an account.
            return site.Users.Ensure(logonName);
        }

        public bool DoesUserHavePermissions(SPBasePermissions permissionMask)
        {
            return SPPermissions.Has(site, RoleAssignments, SPSecurity.CurrentLoginName, permissionMask);
        }

        public SPWebCollection GetSubwebsForCurrentUser()
        {
            List<SPWeb> visible = new List<SPWeb>();
            foreach (SPWeb web in subwebs)
            {
                if (web.DoesUserHavePermissions(SPBasePermissions.ViewPages))
                {
                    visible.Add(web);
                }
            }
            return new SPWebCollection(visible, this);
        }

        /// <summary>The folder at a server-relative, web-relative or absolute URL; Exists is false when there is none.</summary>
        public SPFolder GetFolder(string strUrl)
        {
            string path = ToServerRelative(strUrl);
            foreach (SPList list in lists)
            {
                SPFolder folder = list.RootFolder.Find(path);
                if (folder != null)
                {
                    return folder;
                }
            }
            return new SPFolder(this, path);
        }

        /// <summary>The list that holds the URL (its root folder, a folder, a file or a view page).</summary>
        public SPList GetList(string strUrl)
        {
            string path = ToServerRelative(strUrl);
            foreach (SPList list in lists)
            {
                if (SPUrl.IsUnder(path, list.RootFolder.ServerRelativeUrl))
                {
                    return list;
                }
            }
            throw new System.IO.FileNotFoundException("There is no list at " + strUrl + ".");
        }

        /// <summary>The site collection's gallery of the given type, created on first use.</summary>
        public SPList GetCatalog(SPListTemplateType typeCatalog)
        {
            if (parentWeb != null)
            {
                return site.RootWeb.GetCatalog(typeCatalog);
            }
            foreach (SPList list in lists)
            {
                if (list.BaseTemplate == typeCatalog)
                {
                    return list;
                }
            }
            switch (typeCatalog)
            {
                case SPListTemplateType.WebPartCatalog:
                    return lists.Create("Web Part Gallery", string.Empty, typeCatalog, "_catalogs/wp");
                case SPListTemplateType.ListTemplateCatalog:
                    return lists.Create("List Template Gallery", string.Empty, typeCatalog, "_catalogs/lt");
                default:
                    throw new ArgumentException("No such gallery: " + typeCatalog);
            }
        }

        public SPLimitedWebPartManager GetLimitedWebPartManager(string pageUrl, PersonalizationScope scope)
        {
            // The personalization scope is ignored in this stub, unlike SharePoint, where it
            // selects shared or per-user settings; each page URL maps to one page object that
            // every caller shares.
            return new SPLimitedWebPartManager(GetPage(ToServerRelative(pageUrl)));
        }

        internal SPWebPartPage GetPage(string serverRelativeUrl)
        {
            SPWebPartPage page;
            if (!pages.TryGetValue(serverRelativeUrl, out page))
            {
                page = new SPWebPartPage();
                pages[serverRelativeUrl] = page;
            }
            return page;
        }

        internal string ToServerRelative(string url)
        {
            if (url.StartsWith("http:", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https:", StringComparison.OrdinalIgnoreCase))
            {
                url = new Uri(url).AbsolutePath;
            }
            url = Uri.UnescapeDataString(url);
            return url.StartsWith("/") ? url.TrimEnd('/') : SPUrl.Combine(ServerRelativeUrl, url.TrimEnd('/'));
        }

        internal void CollectWebs(List<SPWeb> all)
        {
            all.Add(this);
            foreach (SPWeb web in subwebs)
            {
                web.CollectWebs(all);
            }
        }

        /// <summary>
        /// Dispose releases nothing, unlike SharePoint's, so a disposed web stays usable.
        /// </summary>
        public void Dispose()
        {
        }
    }

    /// <summary>URL helpers of the stand-in.</summary>
    internal static class SPUrl
    {
        public static string Combine(string serverRelativeBase, string relative)
        {
            return serverRelativeBase.TrimEnd('/') + "/" + relative.TrimStart('/');
        }

        /// <summary>True when the path is the base path or lies below it.</summary>
        public static bool IsUnder(string path, string basePath)
        {
            string trimmed = basePath.TrimEnd('/');
            return trimmed.Length == 0
                || string.Equals(path.TrimEnd('/'), trimmed, StringComparison.OrdinalIgnoreCase)
                || path.StartsWith(trimmed + "/", StringComparison.OrdinalIgnoreCase);
        }
    }
}
