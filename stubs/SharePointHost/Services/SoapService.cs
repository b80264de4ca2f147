// Stand-in for what SharePoint 2010's SOAP services (Microsoft.SharePoint.SoapServer) share: the web of the request,
// lists named by GUID or title, answers built in the service's namespace and faults in SharePoint's shape.
using System;
using System.Globalization;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml;
using Microsoft.SharePoint;

namespace Microsoft.SharePoint.SoapServer
{
    public abstract class SoapService : WebService
    {
        public const string SoapNamespace = "http://schemas.microsoft.com/sharepoint/soap/";
        public const string ListNotFoundCode = "0x82000006";
        public const string AccessDeniedCode = "0x80070005";
        public const string NameInUseCode = "0x81020067";

        private readonly XmlDocument document = new XmlDocument();

        protected XmlDocument Document
        {
            get { return document; }
        }

        /// <summary>The web the service was called under.</summary>
        protected SPWeb Web
        {
            get { return SPContext.Current.Web; }
        }

        /// <summary>The namespace of the service's answers.</summary>
        protected virtual string Namespace
        {
            get { return SoapNamespace; }
        }

        /// <summary>A list of the web by GUID (with or without braces) or title; a fault when there is none.</summary>
        protected SPList FindList(string listName)
        {
            foreach (SPList list in Web.Lists)
            {
                Guid id;
                if ((TryParseGuid(listName, out id) && list.ID == id) || string.Equals(list.Title, listName, StringComparison.OrdinalIgnoreCase))
                {
                    return list;
                }
            }
            throw Fault("List does not exist.\n\nThe page you selected contains a list that does not exist.  It may have been deleted by another user.", ListNotFoundCode);
        }

        protected static bool TryParseGuid(string text, out Guid id)
        {
            id = Guid.Empty;
            try
            {
                id = new Guid(text.Trim());
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
            catch (ArgumentNullException)
            {
                return false;
            }
        }

        /// <summary>Faults with SharePoint's access-denied code unless the user has the permissions on the list.</summary>
        protected void Demand(SPList list, SPBasePermissions permissions)
        {
            if (!list.DoesUserHavePermissions(permissions))
            {
                throw Fault("Access denied. You do not have permission to perform this action or access this resource.", AccessDeniedCode);
            }
        }

        /// <summary>An element of the service's namespace with the attributes given as name, value pairs (null values left out).</summary>
        protected XmlElement Element(string name, params object[] attributes)
        {
            XmlElement element = document.CreateElement(name, Namespace);
            for (int index = 0; index + 1 < attributes.Length; index += 2)
            {
                if (attributes[index + 1] != null)
                {
                    element.SetAttribute((string)attributes[index], Convert.ToString(attributes[index + 1]));
                }
            }
            return element;
        }

        /// <summary>An element of the service's namespace holding text.</summary>
        protected XmlElement TextElement(string name, string text)
        {
            XmlElement element = Element(name);
            element.InnerText = text;
            return element;
        }

        /// <summary>Stores a value given as text: dates, numbers and content types in their types, the rest as text.</summary>
        protected static void SetValue(SPList list, SPListItem item, string name, string text)
        {
            if (name == "ContentType")
            {
                foreach (SPContentType contentType in list.ContentTypes)
                {
                    if (contentType.Name == text)
                    {
                        item["ContentTypeId"] = contentType.Id;
                    }
                }
                return;
            }
            SPField field = list.Fields.GetField(name);
            if (field.Type == SPFieldType.ContentTypeId)
            {
                item[name] = new SPContentTypeId(text);
            }
            else if (field.Type == SPFieldType.DateTime && text.Length > 0)
            {
                item[name] = DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
            }
            else if ((field.Type == SPFieldType.Number || field.Type == SPFieldType.Integer) && text.Length > 0)
            {
                item[name] = double.Parse(text, CultureInfo.InvariantCulture);
            }
            else
            {
                item[name] = text;
            }
        }

        /// <summary>A field as list and web schemas give it.</summary>
        protected XmlElement FieldElement(SPField field)
        {
            SPFieldText text = field as SPFieldText;
            return Element("Field", "Type", field.TypeAsString, "Name", field.InternalName, "StaticName", field.InternalName,
                "DisplayName", field.Title, "MaxLength", text == null ? null : (object)text.MaxLength,
                "Required", field.Required ? "TRUE" : null, "Hidden", field.Hidden ? "TRUE" : null, "ReadOnly", field.ReadOnlyField ? "TRUE" : null);
        }

        protected static string Bool(bool value)
        {
            return value ? "True" : "False";
        }

        /// <summary>The fault SharePoint's services answer with: errorstring and errorcode in the detail.</summary>
        protected SoapServerException Fault(string errorString, string errorCode)
        {
            XmlNode detail = document.CreateElement(SoapException.DetailElementName.Name, SoapException.DetailElementName.Namespace);
            XmlElement text = document.CreateElement("errorstring", SoapNamespace);
            text.InnerText = errorString;
            detail.AppendChild(text);
            if (errorCode != null)
            {
                XmlElement code = document.CreateElement("errorcode", SoapNamespace);
                code.InnerText = errorCode;
                detail.AppendChild(code);
            }
            return new SoapServerException(detail, Context.Request.Url.AbsoluteUri);
        }

        /// <summary>The web of the site collection that holds the absolute or server-relative URL (the deepest one).</summary>
        protected SPWeb WebOf(string url)
        {
            string path = ServerRelative(url);
            SPWeb found = SPContext.Current.Site.RootWeb;
            foreach (SPWeb web in SPContext.Current.Site.AllWebs)
            {
                string webPath = web.ServerRelativeUrl.TrimEnd('/');
                if ((string.Equals(path, webPath, StringComparison.OrdinalIgnoreCase) || path.StartsWith(webPath + "/", StringComparison.OrdinalIgnoreCase))
                    && webPath.Length > found.ServerRelativeUrl.TrimEnd('/').Length)
                {
                    found = web;
                }
            }
            return found;
        }

        /// <summary>The decoded server-relative path of an absolute or server-relative URL, without a trailing "/".</summary>
        protected static string ServerRelative(string url)
        {
            if (url.StartsWith("http:", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https:", StringComparison.OrdinalIgnoreCase))
            {
                url = new Uri(url).AbsolutePath;
            }
            return "/" + Uri.UnescapeDataString(url).Trim('/');
        }

        /// <summary>The file at an absolute or server-relative URL in the site collection, else null.</summary>
        protected SPFile FindFile(string url)
        {
            string path = ServerRelative(url);
            int slash = path.LastIndexOf('/');
            SPFolder folder = WebOf(path).GetFolder(slash == 0 ? "/" : path.Substring(0, slash));
            return folder.Exists ? SharePointHost.ListFiles.FindFile(folder, path.Substring(slash + 1)) : null;
        }

        /// <summary>The first child element with the local name, else null.</summary>
        protected static XmlElement Child(XmlNode parent, string localName)
        {
            if (parent != null)
            {
                foreach (XmlNode child in parent.ChildNodes)
                {
                    if (child is XmlElement && child.LocalName == localName)
                    {
                        return (XmlElement)child;
                    }
                }
            }
            return null;
        }

        /// <summary>The element a request's XmlNode parameter holds (its wrapper element, named as the parameter, is skipped), or null.</summary>
        protected static XmlElement Content(XmlNode parameter, string parameterName)
        {
            if (parameter == null)
            {
                return null;
            }
            if (parameter.LocalName == parameterName)
            {
                foreach (XmlNode child in parameter.ChildNodes)
                {
                    if (child is XmlElement)
                    {
                        return (XmlElement)child;
                    }
                }
            }
            return parameter as XmlElement;
        }
    }

    /// <summary>SharePoint's fault: its type name as the fault string (Mono writes the exception's text), the error in the detail.</summary>
    public class SoapServerException : SoapException
    {
        public SoapServerException(XmlNode detail, string actor)
            : base("Exception of type 'Microsoft.SharePoint.SoapServer.SoapServerException' was thrown.", ServerFaultCode, actor, detail)
        {
        }

        public override string ToString()
        {
            return Message;
        }
    }
}
