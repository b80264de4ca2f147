// Stand-in for the parts of a SharePoint 2010 front end that sit before the pages and services: the sign-in (HTTP
// Basic as a plain sign-in stand-in: any user name and password signs in, the first user becomes farm and site
// administrator), the version header, _vti_bin and _layouts under every web URL, and plain GET/PUT of list files.
using System;
using System.IO;
using System.Security.Principal;
using System.Text;
using System.Web;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;

namespace SharePointHost
{
    /// <summary>
    /// Handles each request at BeginRequest: it adds the version header, takes the user from the
    /// Basic Authorization header and ends anonymous requests with 401. The path, with doubled
    /// slashes collapsed, must resolve to an SPContext, else 404. /_admin/ pages and the /_vti_bin/
    /// and /_layouts/ folders are rewritten to the physical files, spelt as on disk. For example,
    /// /sites/a/_LAYOUTS/x.aspx becomes /_layouts/x.aspx when /sites/a is the current web; any
    /// other prefix gets 404. All other paths need Open permission and go to ListFiles.Serve.
    /// </summary>
    public class HostModule : IHttpModule
    {
        public const string VersionHeader = "MicrosoftSharePointTeamServices";
        public const string Version = "14.0.0.4762";

        private static readonly string[] VirtualFolders = new string[] { "/_vti_bin/", "/_layouts/" };

        private static string firstUser;

        public void Init(HttpApplication application)
        {
            application.BeginRequest += OnBeginRequest;
        }

        public void Dispose()
        {
        }

        private static void OnBeginRequest(object sender, EventArgs e)
        {
            HttpContext context = ((HttpApplication)sender).Context;
            context.Response.AppendHeader(VersionHeader, Version);
            context.User = SignIn(context.Request.Headers["Authorization"]);
            if (context.User == null)
            {
                Refuse(context, 401);
                return;
            }

            string path = context.Request.Path;
            while (path.Contains("//"))
            {
                path = path.Replace("//", "/");
            }
            SPContext current = SPContext.GetContext(context);
            if (current == null)
            {
                Refuse(context, 404);
                return;
            }
            if (path.StartsWith("/_admin/", StringComparison.OrdinalIgnoreCase))
            {
                // Central administration's pages exist on its web application only.
                if (current.Site.WebApplication.IsAdministrationWebApplication)
                {
                    context.RewritePath(PhysicalCase(path), false);
                }
                else
                {
                    Refuse(context, 404);
                }
                return;
            }
            string webPath = current.Web.ServerRelativeUrl.TrimEnd('/');
            foreach (string folder in VirtualFolders)
            {
                int index = path.IndexOf(folder, StringComparison.OrdinalIgnoreCase);
                if (index >= 0)
                {
                    if (!string.Equals(path.Substring(0, index), webPath, StringComparison.OrdinalIgnoreCase))
                    {
                        Refuse(context, 404);
                    }
                    else if (folder == "/_vti_bin/" && !current.Web.DoesUserHavePermissions(SPBasePermissions.Open))
                    {
                        Refuse(context, 401);
                    }
                    else
                    {
                        context.RewritePath(PhysicalCase(path.Substring(index)), false);
                    }
                    return;
                }
            }
            if (!current.Web.DoesUserHavePermissions(SPBasePermissions.Open))
            {
                Refuse(context, 401);
                return;
            }
            ListFiles.Serve(context, current.Web, path);
            context.ApplicationInstance.CompleteRequest();
        }

        /// <summary>The signed-in user of a Basic Authorization header, else null; the first one becomes administrator.</summary>
        private static IPrincipal SignIn(string authorization)
        {
            if (authorization == null || !authorization.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            string pair;
            try
            {
                pair = Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(6).Trim()));
            }
            catch (FormatException)
            {
                return null;
            }
            string login = pair.Split(':')[0];
            if (login.Length == 0)
            {
                return null;
            }
            if (firstUser == null)
            {
                firstUser = login;
                foreach (SPWebService service in new SPWebServiceCollection(SPFarm.Local))
                {
                    foreach (SPWebApplication application in service.WebApplications)
                    {
                        foreach (SPSite site in application.Sites)
                        {
                            site.RootWeb.EnsureUser(login).IsSiteAdmin = true;
                        }
                    }
                }
            }
            return new GenericPrincipal(new GenericIdentity(login, "Basic"), new string[0]);
        }

        /// <summary>Ends the request with the status; 401 carries the Basic challenge.</summary>
        internal static void Refuse(HttpContext context, int statusCode)
        {
            context.Response.StatusCode = statusCode;
            if (statusCode == 401)
            {
                context.Response.AppendHeader("WWW-Authenticate", "Basic realm=\"SharePoint\"");
            }
            context.ApplicationInstance.CompleteRequest();
        }

        /// <summary>The virtual path with each segment spelt as the file or folder of the web root is (paths match in any case).</summary>
        private static string PhysicalCase(string virtualPath)
        {
            string physical = HttpRuntime.AppDomainAppPath;
            StringBuilder result = new StringBuilder();
            foreach (string segment in virtualPath.TrimStart('/').Split('/'))
            {
                string name = segment;
                if (Directory.Exists(physical))
                {
                    foreach (string entry in Directory.GetFileSystemEntries(physical))
                    {
                        if (string.Equals(Path.GetFileName(entry), segment, StringComparison.OrdinalIgnoreCase))
                        {
                            name = Path.GetFileName(entry);
                            break;
                        }
                    }
                }
                physical = Path.Combine(physical, name);
                result.Append('/').Append(name);
            }
            return result.ToString();
        }
    }
}
