/*
 * Signs in to a web's UserGroup service and reads the current user's roles and permissions to test
 * the connection. GetUserGroupService builds a proxy from the base class's credentials and
 * ServiceUrl. TestServiceConnection calls that proxy and deserializes the returned XML into
 * WSUserRoles. Any failure goes to HandleWebServiceException, which throws a WSException typed by
 * the GetErrorType override here.
 */
using System;
using System.Net;
using System.Web.Services.Protocols;
using System.Xml;
using ElriFen.Common.Xml;
using ElriFen.WS.Wrapper.Model;
using ElriFen.WS.Wrapper.Reference.UserGroup;

namespace ElriFen.WS.Wrapper
{
    public class UserGroupWrapper : WrapperBase
    {
        public override string ServiceName
        {
            get { return UserGroupServiceName; }
        }

        public UserGroupWrapper(ICredentials credentials, string host)
            : base(credentials, host)
        {
        }

        protected UserGroup GetUserGroupService()
        {
            UserGroup userGroupService = new UserGroup();
            userGroupService.Credentials = this.Credentials;
            userGroupService.Url = this.ServiceUrl;
            return userGroupService;
        }

        /// <summary>
        /// Signs in to the web and returns the current user's roles and permissions. A failed call
        /// is raised as a WSException.
        /// </summary>
        public WSUserRoles TestServiceConnection()
        {
            WSUserRoles userRoles = null;
            // The using block disposes the proxy even when HandleWebServiceException throws.
            using (UserGroup userGroupService = GetUserGroupService())
            {
                try
                {
                    XmlNode node = userGroupService.GetRolesAndPermissionsForCurrentUser();
                    userRoles = XmlSerializerT<WSUserRoles>.Deserialize(node);
                }
                catch (Exception ex)
                {
                    HandleWebServiceException(ex);
                }
            }
            // HandleWebServiceException always throws, so null comes back only when the
            // deserializer yields null.
            return userRoles;
        }

        /// <summary>
        /// For the sign-in test: HTTP 401/403 is AccessDenied; no such service (HTTP 404) or an
        /// operation the server does not know (a client fault) is VersionNotSupported.
        /// </summary>
        protected override WSErrorType GetErrorType(Exception ex)
        {
            WebException webException = ex as WebException;
            if (webException != null)
            {
                HttpStatusCode? statusCode = GetStatusCode(webException);
                // Checked before the base mapping, so 401 and 403 become AccessDenied here rather
                // than NoEnoughPermission; other web errors, such as timeouts, fall through to the
                // base.
                if (statusCode == HttpStatusCode.Unauthorized || statusCode == HttpStatusCode.Forbidden)
                {
                    return WSErrorType.AccessDenied;
                }
                if (statusCode == HttpStatusCode.NotFound)
                {
                    return WSErrorType.VersionNotSupported;
                }
            }
            SoapException soapException = ex as SoapException;
            if (soapException != null && soapException.Code == SoapException.ClientFaultCode)
            {
                return WSErrorType.VersionNotSupported;
            }
            return base.GetErrorType(ex);
        }
    }
}
