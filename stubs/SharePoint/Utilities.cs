// Stand-in for SharePoint's Microsoft.SharePoint.Utilities namespace: redirects, message pages, encoding helpers
// and the web property bag. Microsoft.SharePoint.Workflow and .Security stand in (empty) for those namespaces too.
using System;
using System.Collections.Specialized;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace Microsoft.SharePoint.Workflow
{
    /// <summary>Keeps the namespace in the assembly (an empty namespace is not emitted).</summary>
    internal static class NamespaceMarker
    {
    }
}

namespace Microsoft.SharePoint.Security
{
    internal static class NamespaceMarker
    {
    }
}

namespace Microsoft.SharePoint.Utilities
{
    /// <summary>A web's property bag; its keys are case-insensitive and it lives in memory.</summary>
    public class SPPropertyBag : StringDictionary
    {
        public void Update()
        {
        }
    }

    [Flags]
    public enum SPRedirectFlags
    {
        Default = 0,
        CheckUrl = 1,
        Trusted = 2,
        RelativeToLayoutsPage = 4,
        UseSource = 8,
        DoNotEndResponse = 0x40,
        Static = 0x80
    }

    public static class SPUtility
    {
        private static readonly byte[] digestKey = Guid.NewGuid().ToByteArray();

        /// <summary>The form digest of the signed-in user: what FormDigest writes into the page's __REQUESTDIGEST field.</summary>
        internal static string GetFormDigest(HttpContext context)
        {
            using (HMACSHA256 hmac = new HMACSHA256(digestKey))
            {
                string user = context.User == null ? string.Empty : context.User.Identity.Name;
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(user)));
            }
        }

        /// <summary>Whether the request is a POST whose __REQUESTDIGEST field is the signed-in user's form digest.</summary>
        public static bool ValidateFormDigest()
        {
            HttpContext context = HttpContext.Current;
            return context.Request.HttpMethod == "POST" && context.Request.Form["__REQUESTDIGEST"] == GetFormDigest(context);
        }

        /// <summary>Answers an anonymous request with 401 and a Basic challenge, ending it.</summary>
        public static void EnsureAuthentication(SPWeb web)
        {
            if (web.CurrentUser == null)
            {
                HttpResponse response = HttpContext.Current.Response;
                response.StatusCode = 401;
                response.AddHeader("WWW-Authenticate", "Basic realm=\"SharePoint\"");
                response.End();
            }
        }

        public static bool Redirect(string url, SPRedirectFlags flags, HttpContext context)
        {
            return Redirect(url, flags, context, null);
        }

        /// <summary>
        /// Redirects to the URL (with UseSource, to the request's Source value when there is one; with
        /// RelativeToLayoutsPage, under the current web's /_layouts/), adding the query string.
        /// </summary>
        public static bool Redirect(string url, SPRedirectFlags flags, HttpContext context, string queryString)
        {
            string source = context.Request.QueryString["Source"];
            if ((flags & SPRedirectFlags.UseSource) != 0 && !string.IsNullOrEmpty(source))
            {
                url = source;
            }
            else if ((flags & SPRedirectFlags.RelativeToLayoutsPage) != 0)
            {
                SPContext current = SPContext.GetContext(context);
                url = (current == null ? string.Empty : current.Web.ServerRelativeUrl.TrimEnd('/')) + "/_layouts/" + url;
            }
            if (!string.IsNullOrEmpty(queryString))
            {
                url += (url.Contains("?") ? "&" : "?") + queryString;
            }
            context.Response.Redirect(url, (flags & SPRedirectFlags.DoNotEndResponse) == 0);
            return true;
        }

        public static void TransferToErrorPage(string message)
        {
            WriteMessagePage("Error", message, null, null);
        }

        public static void TransferToSuccessPage(string message, string nextUrl, string linkText, string linkUrl)
        {
            WriteMessagePage("Operation Completed Successfully", message, nextUrl, string.IsNullOrEmpty(linkUrl) ? null : linkUrl + "|" + linkText);
        }

        /// <summary>Replaces the response with a plain message page and ends the request.</summary>
        private static void WriteMessagePage(string title, string message, string nextUrl, string link)
        {
            HttpResponse response = HttpContext.Current.Response;
            response.Clear();
            response.Write("<html><head><title>" + HttpUtility.HtmlEncode(title) + "</title></head><body><h1>" + HttpUtility.HtmlEncode(title)
                + "</h1><p id=\"message\">" + HttpUtility.HtmlEncode(message) + "</p>");
            if (!string.IsNullOrEmpty(nextUrl))
            {
                response.Write("<p><a href=\"" + HttpUtility.HtmlAttributeEncode(nextUrl) + "\">OK</a></p>");
            }
            if (link != null)
            {
                string[] parts = link.Split('|');
                response.Write("<p><a href=\"" + HttpUtility.HtmlAttributeEncode(parts[0]) + "\">" + HttpUtility.HtmlEncode(parts[1]) + "</a></p>");
            }
            response.Write("</body></html>");
            response.End();
        }
    }

    public static class SPHttpUtility
    {
        public static string HtmlEncode(string s)
        {
            return HttpUtility.HtmlEncode(s);
        }

        /// <summary>HTML-encodes the text, keeping its line breaks as &lt;br/&gt;.</summary>
        public static string HtmlEncodeAllowSimpleTextFormatting(string s)
        {
            return s == null ? null : HttpUtility.HtmlEncode(s).Replace("\r\n", "<br/>").Replace("\n", "<br/>");
        }

        public static string UrlPathEncode(string urlToEncode, bool allowHashParameter)
        {
            return HttpUtility.UrlPathEncode(urlToEncode);
        }
    }

    public static class SPEncode
    {
        public static string UrlEncode(string urlToEncode)
        {
            return HttpUtility.UrlEncode(urlToEncode);
        }
    }
}
