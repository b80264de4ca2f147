// Stand-in for SharePoint 2010's Sites web service (_vti_bin/Sites.asmx): CreateWeb makes a subweb of the web it is
// called under (a team site template gets a "Shared Documents" library).
using System;
using System.Web.Services;
using System.Xml;
using Microsoft.SharePoint;

namespace Microsoft.SharePoint.SoapServer
{
    [WebService(Namespace = SoapNamespace)]
    [WebServiceBinding(Name = "SitesSoap", Namespace = SoapNamespace)]
    public class Sites : SoapService
    {
        /// <summary>url is relative to the web; the other settings of SharePoint's CreateWeb are accepted and ignored.</summary>
        [WebMethod]
        public XmlNode CreateWeb(string url, string title, string description, string templateName)
        {
            if (!Web.DoesUserHavePermissions(SPBasePermissions.ManageWeb))
            {
                throw Fault("Access denied. You do not have permission to perform this action or access this resource.", AccessDeniedCode);
            }
            foreach (SPWeb existing in Web.Webs)
            {
                if (string.Equals(existing.ServerRelativeUrl.TrimEnd('/'), Web.ServerRelativeUrl.TrimEnd('/') + "/" + url.Trim('/'), StringComparison.OrdinalIgnoreCase))
                {
                    throw Fault("The Web site address \"" + existing.ServerRelativeUrl + "\" is already in use.", "0x800700b7");
                }
            }
            SPWeb web = Web.Webs.Add(url);
            web.Title = title ?? url;
            if (string.IsNullOrEmpty(templateName) || templateName.StartsWith("STS", StringComparison.OrdinalIgnoreCase))
            {
                web.Lists.Add("Shared Documents", string.Empty, SPListTemplateType.DocumentLibrary);
            }
            return Element("CreateWeb", "Url", web.Url);
        }
    }
}
