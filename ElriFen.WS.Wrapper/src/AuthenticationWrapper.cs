/*
 * Creates Authentication service proxies from the credentials and service URL held by WrapperBase.
 * ServiceName reports WrapperBase.AuthenticationServiceName, and both constructors pass their
 * arguments straight to the base class.
 */
using System.Net;
using ElriFen.WS.Wrapper.Reference.Authentication;
using ElriFen.WS.Wrapper.Model;
using System.Xml.Serialization;
using ElriFen.WS.Wrapper.Reference.UserGroup;
using ElriFen.WS.Wrapper.Reference.Lists;

namespace ElriFen.WS.Wrapper
{
    public class AuthenticationWrapper : WrapperBase
    {
        public override string ServiceName
        {
            get { return WrapperBase.AuthenticationServiceName; }
        }

        public AuthenticationWrapper(ICredentials credentials, string host)
            : base(credentials, host)
        { 
        }

        public AuthenticationWrapper(string username, string password, string domain, string host) :
            base(username,password,domain,host)
        {
        }

        protected Authentication GetAuthenticationService()
        {
            // Each call builds a new proxy and hands it to the caller, who then owns it.
            Authentication authenticationService = new Authentication();
            authenticationService.Credentials = this.Credentials;
            authenticationService.Url = this.ServiceUrl;
            return authenticationService;
        }
    }
}
