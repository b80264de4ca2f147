using System;
using System.Net;
using System.Web.Services.Protocols;
using System.Xml;

namespace ElriFen.WS.Wrapper
{
    /// <summary>
    /// Base of every service wrapper: holds the credentials and the web the service is reached
    /// under, and turns a failed service call into a WSException.
    /// </summary>
    public abstract class WrapperBase
    {
        #region service names

        public const string ListsServiceName = "Lists";
        public const string WebsServiceName = "Webs";
        public const string AuthenticationServiceName = "Authentication";
        public const string ImagingServiceName = "Imaging";
        public const string UserGroupServiceName = "UserGroup";
        public const string CopyServiceName = "Copy";
        public const string OIServiceName = "OIService";

        #endregion

        private ICredentials credentials;

        private string host;

        #region constructor

        protected WrapperBase(ICredentials credentials, string host)
        {
            this.credentials = credentials;
            this.host = host;
        }

        /// <summary>
        /// A null domain gives a credential with user name and password only.
        /// </summary>
        protected WrapperBase(string username, string password, string domain, string host)
            : this(domain == null ? new NetworkCredential(username, password) : new NetworkCredential(username, password, domain), host)
        {
        }

        #endregion

        /// <summary>
        /// The service's file name under _vti_bin, without ".asmx".
        /// </summary>
        public abstract string ServiceName { get; }

        public ICredentials Credentials
        {
            get { return credentials; }
        }

        /// <summary>
        /// The URL of the web the service is called under; it may end with "/".
        /// </summary>
        protected string Host
        {
            get { return host; }
        }

        /// <summary>
        /// {web url}/_vti_bin/{ServiceName}.asmx
        /// </summary>
        public virtual string ServiceUrl
        {
            get { return host.TrimEnd('/') + "/_vti_bin/" + ServiceName + ".asmx"; }
        }

        /// <summary>
        /// Always throws: a WSException carrying the error type and text taken from ex, with ex as
        /// its inner exception.
        /// </summary>
        protected void HandleWebServiceException(Exception ex)
        {
            string errorString = ex.Message;
            SoapException soapException = ex as SoapException;
            if (soapException != null && GetDetailText(soapException, "errorstring") != null)
            {
                errorString = GetDetailText(soapException, "errorstring").Trim();
            }
            throw new WSException(GetErrorType(ex), errorString, ex);
        }

        /// <summary>
        /// Connection failures by their status, HTTP 401/403 and SharePoint's access-denied code as
        /// NoEnoughPermission, SharePoint's list-not-found and name-in-use codes; anything else is
        /// Unknown.
        /// </summary>
        protected virtual WSErrorType GetErrorType(Exception ex)
        {
            WebException webException = ex as WebException;
            if (webException != null)
            {
                switch (webException.Status)
                {
                    case WebExceptionStatus.ConnectFailure:
                    case WebExceptionStatus.NameResolutionFailure:
                        return WSErrorType.ConnectFailure;
                    case WebExceptionStatus.Timeout:
                        return WSErrorType.ConnectTimeOut;
                }
                HttpStatusCode? statusCode = GetStatusCode(webException);
                if (statusCode == HttpStatusCode.Unauthorized || statusCode == HttpStatusCode.Forbidden)
                {
                    return WSErrorType.NoEnoughPermission;
                }
                return WSErrorType.Unknown;
            }

            SoapException soapException = ex as SoapException;
            if (soapException != null)
            {
                string errorCode = GetDetailText(soapException, "errorcode");
                if (errorCode != null)
                {
                    switch (errorCode.Trim().ToLower())
                    {
                        case "0x82000006":  // list does not exist
                            return WSErrorType.TargetListNotExist;
                        case "0x81020067":  // file name already in use
                            return WSErrorType.FileExist;
                        case "0x80070005":  // access denied
                            return WSErrorType.NoEnoughPermission;
                    }
                }
            }
            return WSErrorType.Unknown;
        }

        /// <summary>
        /// The HTTP status of a protocol error, else null.
        /// </summary>
        protected static HttpStatusCode? GetStatusCode(WebException webException)
        {
            HttpWebResponse response = webException.Response as HttpWebResponse;
            if (webException.Status == WebExceptionStatus.ProtocolError && response != null)
            {
                return response.StatusCode;
            }
            return null;
        }

        /// <summary>
        /// The text of the named element of a SharePoint fault's detail, else null.
        /// </summary>
        private static string GetDetailText(SoapException soapException, string name)
        {
            if (soapException.Detail != null)
            {
                foreach (XmlNode node in soapException.Detail.ChildNodes)
                {
                    if (node.NodeType == XmlNodeType.Element && node.LocalName == name)
                    {
                        return node.InnerText;
                    }
                }
            }
            return null;
        }
    }
}
