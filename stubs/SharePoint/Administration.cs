// Stand-in for SharePoint's Microsoft.SharePoint.Administration namespace: one in-memory farm per AppDomain,
// its web applications and site collections. A host builds it with SPFarm.Create, AddWebApplication and Sites.Add.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

[assembly: System.Reflection.AssemblyVersion("14.0.0.0")]

namespace Microsoft.SharePoint.Administration
{
    public class SPPersistedObject
    {
        private readonly Hashtable properties = new Hashtable();

        public SPPersistedObject()
        {
            Id = Guid.NewGuid();
        }

        public Guid Id { get; private set; }

        public Hashtable Properties
        {
            get { return properties; }
        }

        /// <summary>The object lives in memory for the AppDomain, so its state is already stored.</summary>
        public virtual void Update()
        {
        }
    }

    public class SPFarm : SPPersistedObject
    {
        private readonly List<SPWebApplication> webApplications = new List<SPWebApplication>();
        private readonly SPFeatureDefinitionCollection featureDefinitions = new SPFeatureDefinitionCollection();

        /// <summary>The farm of this AppDomain; null until SPFarm.Create is called.</summary>
        public static SPFarm Local { get; private set; }

        /// <summary>Builds a new empty farm and makes it SPFarm.Local.</summary>
        public static SPFarm Create()
        {
            Local = new SPFarm();
            return Local;
        }

        public SPFeatureDefinitionCollection FeatureDefinitions
        {
            get { return featureDefinitions; }
        }

        internal IList<SPWebApplication> WebApplications
        {
            get { return webApplications; }
        }

        /// <summary>
        /// Adds a web application at the given absolute URL (e.g. http://127.0.0.1:8080); an administration web
        /// application becomes SPAdministrationWebApplication.Local.
        /// </summary>
        public SPWebApplication AddWebApplication(string url, bool isAdministration)
        {
            SPWebApplication application = isAdministration ? new SPAdministrationWebApplication(this, url) : new SPWebApplication(this, url);
            webApplications.Add(application);
            return application;
        }

        /// <summary>Farm administrators are the site administrators of the central administration site.</summary>
        public bool CurrentUserIsAdministrator()
        {
            SPAdministrationWebApplication central = SPAdministrationWebApplication.Local;
            if (SPSecurity.CurrentLoginName == SPUser.SystemLoginName)
            {
                return true;
            }
            if (central == null || central.Sites.Count == 0)
            {
                return false;
            }
            SPUser user = central.Sites[0].RootWeb.CurrentUser;
            return user != null && user.IsSiteAdmin;
        }

        internal SPSite FindSite(Guid id)
        {
            foreach (SPWebApplication application in webApplications)
            {
                foreach (SPSite site in application.Sites)
                {
                    if (site.ID == id)
                    {
                        return site;
                    }
                }
            }
            return null;
        }

        /// <summary>The site collection whose URL is the longest prefix of the given absolute URL.</summary>
        internal SPSite FindSite(Uri url)
        {
            SPSite found = null;
            foreach (SPWebApplication application in webApplications)
            {
                Uri root = new Uri(application.Url);
                if (Uri.Compare(root, url, UriComponents.SchemeAndServer, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    continue;
                }
                foreach (SPSite site in application.Sites)
                {
                    if (SPUrl.IsUnder(url.AbsolutePath, site.ServerRelativeUrl)
                        && (found == null || site.ServerRelativeUrl.Length > found.ServerRelativeUrl.Length))
                    {
                        found = site;
                    }
                }
            }
            return found;
        }
    }

    public class SPWebService
    {
        private readonly SPFarm farm;

        internal SPWebService(SPFarm farm)
        {
            this.farm = farm;
        }

        public SPWebApplicationCollection WebApplications
        {
            get { return new SPWebApplicationCollection(farm.WebApplications); }
        }
    }

    /// <summary>The farm's web services; the stand-in has one that holds every web application.</summary>
    public class SPWebServiceCollection : IEnumerable<SPWebService>
    {
        private readonly SPFarm farm;

        public SPWebServiceCollection(SPFarm farm)
        {
            this.farm = farm;
        }

        public IEnumerator<SPWebService> GetEnumerator()
        {
            yield return new SPWebService(farm);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class SPWebApplicationCollection : ReadOnlyCollection<SPWebApplication>
    {
        internal SPWebApplicationCollection(IList<SPWebApplication> list)
            : base(new List<SPWebApplication>(list))
        {
        }
    }

    public class SPWebApplication : SPPersistedObject
    {
        private readonly SPSiteCollection sites;
        private readonly SPAlternateUrlCollection alternateUrls;
        private readonly Collection<string> blockedFileExtensions = new Collection<string>();
        private readonly SPFormDigestSettings formDigestSettings = new SPFormDigestSettings();

        internal SPWebApplication(SPFarm farm, string url)
        {
            Farm = farm;
            Url = url.TrimEnd('/');
            sites = new SPSiteCollection(this);
            alternateUrls = new SPAlternateUrlCollection(Url);
            MaximumFileSize = 50;
        }

        public SPFarm Farm { get; private set; }

        /// <summary>The default-zone URL, without a trailing slash.</summary>
        public string Url { get; private set; }

        public virtual bool IsAdministrationWebApplication
        {
            get { return false; }
        }

        /// <summary>Largest upload in megabytes.</summary>
        public int MaximumFileSize { get; set; }

        /// <summary>Blocked file extensions, without the dot.</summary>
        public Collection<string> BlockedFileExtensions
        {
            get { return blockedFileExtensions; }
        }

        public SPSiteCollection Sites
        {
            get { return sites; }
        }

        public SPAlternateUrlCollection AlternateUrls
        {
            get { return alternateUrls; }
        }

        public SPFormDigestSettings FormDigestSettings
        {
            get { return formDigestSettings; }
        }
    }

    public class SPAdministrationWebApplication : SPWebApplication
    {
        internal SPAdministrationWebApplication(SPFarm farm, string url)
            : base(farm, url)
        {
        }

        /// <summary>The central administration web application of the local farm, or null.</summary>
        public static SPAdministrationWebApplication Local
        {
            get
            {
                if (SPFarm.Local == null)
                {
                    return null;
                }
                foreach (SPWebApplication application in SPFarm.Local.WebApplications)
                {
                    if (application is SPAdministrationWebApplication)
                    {
                        return (SPAdministrationWebApplication)application;
                    }
                }
                return null;
            }
        }

        public override bool IsAdministrationWebApplication
        {
            get { return true; }
        }
    }

    public class SPSiteCollection : IEnumerable<SPSite>
    {
        private readonly SPWebApplication application;
        private readonly List<SPSite> sites = new List<SPSite>();

        internal SPSiteCollection(SPWebApplication application)
        {
            this.application = application;
        }

        public int Count
        {
            get { return sites.Count; }
        }

        public SPSite this[int index]
        {
            get { return sites[index]; }
        }

        /// <summary>
        /// Creates a site collection with its root web at a server-relative URL ("/" or "/sites/name"); the owner
        /// becomes a site administrator.
        /// </summary>
        public SPSite Add(string siteUrl, string ownerLogin, string ownerEmail)
        {
            // ownerEmail is ignored in this stub, while SharePoint stores it with the owner's
            // account.
            string serverRelativeUrl = siteUrl.StartsWith("/") ? siteUrl : new Uri(siteUrl).AbsolutePath;
            serverRelativeUrl = "/" + serverRelativeUrl.Trim('/');
            foreach (SPSite existing in sites)
            {
                if (string.Equals(existing.ServerRelativeUrl, serverRelativeUrl, StringComparison.OrdinalIgnoreCase))
                {
                    throw new SPException("A site collection already exists at " + serverRelativeUrl + ".");
                }
            }
            SPSite site = new SPSite(application, serverRelativeUrl);
            sites.Add(site);
            SPUser owner = site.RootWeb.EnsureUser(ownerLogin);
            owner.IsSiteAdmin = true;
            return site;
        }

        public IEnumerator<SPSite> GetEnumerator()
        {
            return new List<SPSite>(sites).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Only the default zone is defined in this stub; SharePoint's SPUrlZone also has Intranet,
    /// Internet, Custom and Extranet.
    /// </summary>
    public enum SPUrlZone
    {
        Default = 0
    }

    public class SPAlternateUrl
    {
        internal SPAlternateUrl(string incomingUrl, SPUrlZone zone)
        {
            IncomingUrl = incomingUrl;
            UrlZone = zone;
        }

        public string IncomingUrl { get; private set; }

        public SPUrlZone UrlZone { get; private set; }
    }

    public class SPAlternateUrlCollection : Collection<SPAlternateUrl>
    {
        internal SPAlternateUrlCollection(string defaultUrl)
        {
            Add(new SPAlternateUrl(defaultUrl, SPUrlZone.Default));
        }

        public SPAlternateUrl GetResponseUrl(SPUrlZone zone)
        {
            foreach (SPAlternateUrl url in this)
            {
                if (url.UrlZone == zone)
                {
                    return url;
                }
            }
            return null;
        }
    }

    public class SPFormDigestSettings
    {
        public SPFormDigestSettings()
        {
            Enabled = true;
        }

        public bool Enabled { get; set; }
    }
}
