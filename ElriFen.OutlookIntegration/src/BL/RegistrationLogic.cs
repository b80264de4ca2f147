/*
 * Calls the server web service through OIServiceWrapper to check licence status, register and
 * unregister a client, and read the farm id and data-storage list id. Each request serializes
 * ClientInfo to XML and connects either with credentials built from SiteSettings or with a managed
 * account's username, password and webUrl. CheckLicense asks the site first. If the reply is not a
 * ClientStatus, it is read as DataStorageInfo and recorded with the licence checker, and the
 * status is asked again through that managed account. Network and SOAP failures become messages or
 * error codes rather than exceptions, except in GetDataStorageListId.
 */
using ElriFen.Common.Xml;
using ElriFen.OutlookIntegration.Model;
using ElriFen.OutlookIntegration.UI;
using ElriFen.WS.Wrapper;
using System;
using System.Net;
using System.Web.Services.Protocols;

namespace ElriFen.OutlookIntegration.BL
{
    public class RegistrationLogic
    {
        public RegistrationLogic()
        {
        }

        /// <summary>
        /// Returns Error with serverMessage set when the site cannot be reached; otherwise the
        /// status comes either straight from the site's reply or from the managed account named in
        /// it.
        /// </summary>
        public ClientStatus CheckLicense(SiteSettings connection, ClientInfo clientInfo, out string serverMessage)
        {
            OIServiceWrapper oIServiceWrapper = CreateOIServiceWarpper(connection);
            string sendContent = XmlSerializerT<ClientInfo>.Serialize(clientInfo);
            string str = string.Empty;
            serverMessage = string.Empty;
            try
            {
                str = oIServiceWrapper.GetClientStatus(sendContent);
                str = OIUtility.ButtonImages(str);
            }
            catch (WebException webException)
            {
                serverMessage = GetServerMessageFromWebException(webException);
            }
            catch (SoapException soapException)
            {
                serverMessage = soapException.Message;
            }
            catch (Exception exception)
            {
                serverMessage = exception.Message;
            }
            // Every caught failure leaves str empty, so the caller gets Error together with the
            // message set in the catch.
            if (string.IsNullOrEmpty(str))
            {
                return ClientStatus.Error;
            }
            // A reply that parses as ClientStatus is final; any other reply is taken as
            // DataStorageInfo and the check goes through that managed account.
            if (IsWspDeactiveMessage(str))
            {
                return XmlSerializerT<ClientStatus>.Deserialize(str);
            }
            DataStorageInfo dataStorageInfo = XmlSerializerT<DataStorageInfo>.Deserialize(str);
            // Recorded under the connection's farm id before the second check, whatever that check
            // then returns.
            ClientContext.Current.LicenseChecker.AddManagedAccount(connection.FarmId, dataStorageInfo);
            // SiteUrl is passed so that a host-name failure on the managed account's URL can be
            // retried with the site's host; serverMessage comes only from this second check.
            return CheckLicenseByManagedAccount(dataStorageInfo, sendContent, out serverMessage, connection.SiteUrl);
        }

        /// <summary>
        /// Connection failures and HTTP 401 map to one localized text, while 404 and 302 map to
        /// another. Every other case falls back to the exception's own message, including protocol
        /// errors without a response.
        /// </summary>
        private string GetServerMessageFromWebException(WebException exception)
        {
            string empty = string.Empty;
            if (exception.Status == WebExceptionStatus.ConnectFailure)
            {
                empty = LocalizedStrings.GetResourceText01();
            }
            else if (exception.Status == WebExceptionStatus.ProtocolError && exception.Response != null)
            {
                HttpWebResponse httpWebResponse = (HttpWebResponse)exception.Response;
                if (httpWebResponse != null && httpWebResponse.StatusCode == HttpStatusCode.NotFound)
                {
                    empty = LocalizedStrings.GetResourceText03();
                }
                if (httpWebResponse != null && httpWebResponse.StatusCode == HttpStatusCode.Found)
                {
                    empty = LocalizedStrings.GetResourceText03();
                }
                else if (httpWebResponse != null && httpWebResponse.StatusCode == HttpStatusCode.Unauthorized)
                {
                    empty = LocalizedStrings.GetResourceText01();
                }
            }
            return (string.IsNullOrEmpty(empty) ? exception.Message : empty);
        }

        /// <summary>
        /// Asks for the status with the managed account's credentials and webUrl and expects a
        /// ClientStatus reply. Failures become Error plus serverMessage.
        /// </summary>
        private ClientStatus CheckLicenseByManagedAccount(DataStorageInfo dataStorageInfo, string sendContent, out string serverMessage, string wrongHostUrl)
        {
            serverMessage = string.Empty;
            string username = dataStorageInfo.username;
            OIServiceWrapper oIServiceWrapper = new OIServiceWrapper(username, dataStorageInfo.password, null, dataStorageInfo.webUrl);
            string str = string.Empty;
            try
            {
                str = oIServiceWrapper.GetClientStatus(sendContent);
                str = OIUtility.ButtonImages(str);
            }
            catch (WebException webException1)
            {
                WebException webException = webException1;
                // Only a name-resolution failure triggers a retry, and only while wrongHostUrl is
                // still given.
                if (webException.Status == WebExceptionStatus.NameResolutionFailure && !string.IsNullOrEmpty(wrongHostUrl))
                {
                    try
                    {
                        Uri uri = new Uri(wrongHostUrl);
                        Uri uri1 = new Uri(dataStorageInfo.webUrl);
                        // Hosts must differ, since the same host would just fail the same way
                        // again.
                        if (uri.Host != uri1.Host)
                        {
                            // webUrl is rebuilt from its own scheme, the site's host and its own
                            // path and query. The change is made on the passed DataStorageInfo
                            // object itself.
                            dataStorageInfo.webUrl = string.Format(StringResources2.GetString(-565556982), uri1.Scheme, uri.Host, uri1.PathAndQuery);
                            // wrongHostUrl is passed as null, so the retry happens at most once.
                            return CheckLicenseByManagedAccount(dataStorageInfo, sendContent, out serverMessage, null);
                        }
                    }
                    catch
                    {
                    }
                }
                // Also reached when no retry was made, or when either URL failed to parse and the
                // empty catch above swallowed it.
                serverMessage = GetServerMessageFromWebException(webException);
            }
            catch (SoapException soapException)
            {
                serverMessage = soapException.Message;
            }
            catch (Exception exception)
            {
                serverMessage = exception.Message;
            }
            if (string.IsNullOrEmpty(str))
            {
                return ClientStatus.Error;
            }
            return XmlSerializerT<ClientStatus>.Deserialize(str);
        }

        /// <summary>
        /// Checks whether the text is a ClientStatus by trying to deserialize it and catching any
        /// exception. The parsed value is thrown away, so CheckLicense deserializes the same text
        /// again when this returns true.
        /// </summary>
        private bool IsWspDeactiveMessage(string serverMessage)
        {
            bool flag = true;
            try
            {
                string str = serverMessage;
                ClientStatus clientStatus = XmlSerializerT<ClientStatus>.Deserialize(str);
            }
            catch (Exception)
            {
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// Builds the connection to the site itself from SiteSettings credentials and SiteUrl,
        /// unlike the managed-account connections built from username and password.
        /// </summary>
        private OIServiceWrapper CreateOIServiceWarpper(SiteSettings connection)
        {
            ICredentials credential = OIUtility.CreateCredentials(connection);
            OIServiceWrapper oIServiceWrapper = new OIServiceWrapper(credential, connection.SiteUrl);
            return oIServiceWrapper;
        }

        /// <summary>
        /// Unlike the other service calls here, this one catches nothing, so network or service
        /// exceptions reach the caller.
        /// </summary>
        public string GetDataStorageListId(SiteSettings connection)
        {
            string dataStorageListId = string.Empty;
            ICredentials credential = OIUtility.CreateCredentials(connection);
            OIServiceWrapper oIServiceWrapper = new OIServiceWrapper(credential, connection.SiteUrl);
            dataStorageListId = oIServiceWrapper.GetDataStorageListId();
            return dataStorageListId;
        }

        public string GetFarmId(SiteSettings connection)
        {
            string farmId = string.Empty;
            ICredentials credential = OIUtility.CreateCredentials(connection);
            OIServiceWrapper oIServiceWrapper = new OIServiceWrapper(credential, connection.SiteUrl);
            // A server that cannot be asked gives no farm id: the licence checks then go on without one
            // (ClientLicenseManager) instead of ending their thread.
            try
            {
                farmId = oIServiceWrapper.GetFarmId();
            }
            catch (Exception)
            {
            }
            return farmId;
        }

        /// <summary>
        /// An empty reply gives UnknownError, and any other reply goes through ParseServerMessage.
        /// A WebException is mapped by ParseServerErrorCode.
        /// </summary>
        public OIServerErrorCode Register(SiteSettings connection, ClientInfo clientInfo)
        {
            OIServerErrorCode oIServerErrorCode = OIServerErrorCode.NoError;
            ICredentials credential = OIUtility.CreateCredentials(connection);
            OIServiceWrapper oIServiceWrapper = new OIServiceWrapper(credential, connection.SiteUrl);
            try
            {
                string str = oIServiceWrapper.Register(XmlSerializerT<ClientInfo>.Serialize(clientInfo));
                if (string.IsNullOrEmpty(str))
                {
                    oIServerErrorCode = OIServerErrorCode.UnknownError;
                }
                else
                {
                    oIServerErrorCode = ParseServerMessage(str);
                }
            }
            catch (WebException webException)
            {
                oIServerErrorCode = ParseServerErrorCode(webException);
            }
            catch (Exception)
            {
            }
            return oIServerErrorCode;
        }

        /// <summary>
        /// Only a connection failure (ServerDown) and HTTP 404 (ServerNotInstall) get their own
        /// codes; every other status leaves the initial NoError.
        /// </summary>
        private OIServerErrorCode ParseServerErrorCode(WebException exception)
        {
            OIServerErrorCode oIServerErrorCode = OIServerErrorCode.NoError;
            if (exception.Status == WebExceptionStatus.ConnectFailure)
            {
                oIServerErrorCode = OIServerErrorCode.ServerDown;
            }
            else if (exception.Status == WebExceptionStatus.ProtocolError && exception.Response != null)
            {
                HttpWebResponse httpWebResponse = (HttpWebResponse)exception.Response;
                if (httpWebResponse != null && httpWebResponse.StatusCode == HttpStatusCode.NotFound)
                {
                    oIServerErrorCode = OIServerErrorCode.ServerNotInstall;
                }
            }
            return oIServerErrorCode;
        }

        /// <summary>
        /// Follows the same steps as Register, but connects with the managed account's username,
        /// password and webUrl, passing null as the third wrapper argument.
        /// </summary>
        public OIServerErrorCode RegisterByManagedAccount(DataStorageInfo managedAccountInfo, ClientInfo clientInfo)
        {
            OIServerErrorCode oIServerErrorCode = OIServerErrorCode.NoError;
            string username = managedAccountInfo.username;
            string password = managedAccountInfo.password;
            string str = null;
            OIServiceWrapper oIServiceWrapper = new OIServiceWrapper(username, password, str, managedAccountInfo.webUrl);
            try
            {
                string str1 = oIServiceWrapper.Register(XmlSerializerT<ClientInfo>.Serialize(clientInfo));
                if (string.IsNullOrEmpty(str1))
                {
                    oIServerErrorCode = OIServerErrorCode.UnknownError;
                }
                else
                {
                    oIServerErrorCode = ParseServerMessage(str1);
                }
            }
            catch (WebException webException)
            {
                oIServerErrorCode = ParseServerErrorCode(webException);
            }
            catch (Exception)
            {
            }
            return oIServerErrorCode;
        }

        /// <summary>
        /// Follows the same steps as Register but calls the service's Unregister.
        /// </summary>
        public OIServerErrorCode Unregister(SiteSettings connection, ClientInfo clientInfo)
        {
            OIServerErrorCode oIServerErrorCode = OIServerErrorCode.NoError;
            ICredentials credential = OIUtility.CreateCredentials(connection);
            OIServiceWrapper oIServiceWrapper = new OIServiceWrapper(credential, connection.SiteUrl);
            try
            {
                string str = oIServiceWrapper.Unregister(XmlSerializerT<ClientInfo>.Serialize(clientInfo));
                if (string.IsNullOrEmpty(str))
                {
                    oIServerErrorCode = OIServerErrorCode.UnknownError;
                }
                else
                {
                    oIServerErrorCode = ParseServerMessage(str);
                }
            }
            catch (WebException webException)
            {
                oIServerErrorCode = ParseServerErrorCode(webException);
            }
            catch (Exception)
            {
            }
            return oIServerErrorCode;
        }

        /// <summary>
        /// Managed-account counterpart of Unregister, connecting the same way as
        /// RegisterByManagedAccount.
        /// </summary>
        public OIServerErrorCode UnegisterByManagedAccount(DataStorageInfo managedAccountInfo, ClientInfo clientInfo)
        {
            OIServerErrorCode oIServerErrorCode = OIServerErrorCode.NoError;
            string username = managedAccountInfo.username;
            string password = managedAccountInfo.password;
            string str = null;
            OIServiceWrapper oIServiceWrapper = new OIServiceWrapper(username, password, str, managedAccountInfo.webUrl);
            try
            {
                string str1 = oIServiceWrapper.Unregister(XmlSerializerT<ClientInfo>.Serialize(clientInfo));
                if (string.IsNullOrEmpty(str1))
                {
                    oIServerErrorCode = OIServerErrorCode.UnknownError;
                }
                else
                {
                    oIServerErrorCode = ParseServerMessage(str1);
                }
            }
            catch (WebException webException)
            {
                oIServerErrorCode = ParseServerErrorCode(webException);
            }
            catch (Exception)
            {
            }
            return oIServerErrorCode;
        }

        /// <summary>
        /// Turns the server's reply text into an error code by member name.
        /// </summary>
        private OIServerErrorCode ParseServerMessage(string msg)
        {
            OIServerErrorCode thisType = OIServerErrorCode.NoError;
            Type type = typeof(OIServerErrorCode);
            // Enum.IsDefined with a string matches member names exactly, case included. The
            // case-insensitive TryParse below therefore only ever sees an exact name. For example,
            // "ServerDown" gives ServerDown, while "serverdown" or a numeric string gives
            // UnknownError.
            if (!Enum.IsDefined(type, msg))
            {
                thisType = OIServerErrorCode.UnknownError;
            }
            else
            {
                string str = msg;
                bool flag = Enum.TryParse<OIServerErrorCode>(str, true, out thisType);
            }
            return thisType;
        }
    }
}
