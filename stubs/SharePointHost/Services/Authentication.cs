// Stand-in for SharePoint 2010's Authentication web service (_vti_bin/Authentication.asmx): the web application
// signs users in with HTTP Basic (Windows-style), so there is no forms login.
using System.Web.Services;
using System.Xml.Serialization;

namespace Microsoft.SharePoint.SoapServer
{
    [WebService(Namespace = SoapNamespace)]
    [WebServiceBinding(Name = "AuthenticationSoap", Namespace = SoapNamespace)]
    public class Authentication : SoapService
    {
        [WebMethod]
        public LoginResult Login(string username, string password)
        {
            LoginResult result = new LoginResult();
            result.ErrorCode = "NotInFormsAuthenticationMode";
            return result;
        }

        /// <summary>None, Windows, Passport or Forms.</summary>
        [WebMethod]
        public string Mode()
        {
            return "Windows";
        }
    }

    [XmlType(Namespace = SoapService.SoapNamespace)]
    public class LoginResult
    {
        public string CookieName { get; set; }

        public string ErrorCode { get; set; }
    }
}
