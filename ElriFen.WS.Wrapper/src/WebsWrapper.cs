/*
 * Wraps a Webs service proxy so callers can work with model types (WSWebs, WSFields, WSContentType
 * and others) instead of raw XML. Each public method gets a new proxy from GetWebsService, which
 * takes its credentials and URL from the base class. It makes one service call and disposes the
 * proxy when the call ends. Model objects are turned into XmlNode arguments with XmlSerializerT,
 * and response nodes are turned back into models the same way or reduced to a bool by
 * Model.Global.NodeBoolResult. Only GetWebCollection and AbleToGetWebsWebService catch exceptions;
 * every other method lets service errors reach the caller.
 */
using System.Net;
using System.Xml;
using ElriFen.WS.Wrapper.Reference.Webs;
using ElriFen.WS.Wrapper.Model;
using ElriFen.Common.Xml;

namespace ElriFen.WS.Wrapper
{
    public class WebsWrapper : WrapperBase
    {
        #region Common
        /// <summary>
        /// Returns the WebsServiceName value as this wrapper's service name.
        /// </summary>
        public override string ServiceName
        {
            get { return WebsServiceName; }
        }
        /// <summary>
        /// Hands the credentials and host to the base class, which exposes them as Credentials and
        /// ServiceUrl to the methods below.
        /// </summary>
        public WebsWrapper(ICredentials credentials, string host)
            : base(credentials, host)
        {
        }

        /// <summary>
        /// Passes the user name, password, domain and host to the base class, which sets up the
        /// credentials from them.
        /// </summary>
        public WebsWrapper(string username, string password, string domain, string host)
            : base(username, password, domain, host)
        {
        }

        /// <summary>
        /// Returns a new proxy on each call, so no proxy state is shared between operations. The
        /// caller owns the proxy and must dispose it, as every method here does with a using block.
        /// </summary>
        protected Webs GetWebsService()
        {
            Webs webs = new Webs();
            webs.Credentials = Credentials;
            webs.Url = ServiceUrl;
            return webs;
        }

        #endregion

        /// <summary>
        /// This operation returns all webs from the given site and child sites.
        /// </summary>
        /// <returns>WSWebs</returns>
        public WSWebs WebsGetAllSubWebCollection()
        {
            // The using block disposes the proxy when the block ends, whether the method returns a
            // result or a call throws.
            using (Webs webs = GetWebsService())
            {
                XmlNode node = webs.GetAllSubWebCollection();
                // The whole response node becomes one WSWebs object, covering webs from the whole
                // site collection.
                return XmlSerializerT<WSWebs>.Deserialize(node);
            }
        }

        public string CreatecontentType(string displayName
            , string parentType
            , WSFieldRefsContentType newFields
            , WSContentType contentTypeProperties)
        {
            using (Webs webs = GetWebsService())
            {
                // Both model objects are serialized to XML nodes before the call, and they are
                // passed in the same order as they are built here.
                XmlNode nodeNewFields = XmlSerializerT<WSFieldRefsContentType>.SerializeToXmlNode(newFields);
                XmlNode nodeContentTypeProperties = XmlSerializerT<WSContentType>.SerializeToXmlNode(contentTypeProperties);
                // The service's string result is returned unchanged, with no parsing.
                return webs.CreateContentType(displayName, parentType, nodeNewFields, nodeContentTypeProperties);
            }
        }

        /// <summary>
        /// Customize Css file from current web including master pages
        /// caution: subweb will be customized if exist
        /// </summary>
        /// <param name="cssFile"></param>
        public void CustomizeCss(string cssFile)
        {
            using (Webs webs = GetWebsService())
            {
                webs.CustomizeCss(cssFile);
            }
        }

        public bool DeleteContentType(string contentTypeId)
        {
            using (Webs webs = GetWebsService())
            {
                XmlNode resultNode = webs.DeleteContentType(contentTypeId);
                // The service answers with an XML node, which NodeBoolResult turns into the bool
                // returned here.
                return Model.Global.NodeBoolResult(resultNode);
            }
        }

        public string GetActivatedFeatures()
        {
            using (Webs webs = GetWebsService())
            {
                // The feature list comes back as the raw service string, which is not split or
                // parsed.
                return webs.GetActivatedFeatures();
            }
        }

        public WSFields GetColumns()
        {
            using (Webs webs = GetWebsService())
            {
                XmlNode node = webs.GetColumns();
                // The columns node is deserialized whole into WSFields, the same model that
                // UpdateColumns sends back.
                return XmlSerializerT<WSFields>.Deserialize(node);
            }
        }

        public WSContentType GetContentType(string contentTypeId)
        {
            using (Webs webs = GetWebsService())
            {
                XmlNode node = webs.GetContentType(contentTypeId);
                // The result is a single WSContentType, the same model used for properties in
                // CreatecontentType and UpdateContentType.
                return XmlSerializerT<WSContentType>.Deserialize(node);
            }
        }

        public WSContentTypes GetContentTypes()
        {

            using (Webs webs = GetWebsService())
            {
                XmlNode node = webs.GetContentTypes();
                return XmlSerializerT<WSContentTypes>.Deserialize(node);
            }
        }

        public CustomizedPageStatus GetCustomizedPageStatus(string fileUrl)
        {
            using (Webs webs = GetWebsService())
            {
                // The proxy's own enum value is returned directly, with no mapping to a model
                // type.
                return webs.GetCustomizedPageStatus(fileUrl);
            }
        }

        /// <summary>
        /// Gets the list of list templates from current web.
        /// </summary>
        /// <returns></returns>
        public WSListTemplates GetListTemplates()
        {
            using (Webs webs = GetWebsService())
            {
                XmlNode node = webs.GetListTemplates();
                return XmlSerializerT<WSListTemplates>.Deserialize(node);
            }
        }

        /// <summary>
        /// Get web information from given web.
        /// </summary>
        /// <param name="webUrl"></param>
        /// <returns></returns>
        public WSWeb GetWeb(string webUrl)
        {
            using (Webs webs = GetWebsService())
            {
                XmlNode node = webs.GetWeb(webUrl);
                return XmlSerializerT<WSWeb>.Deserialize(node);
            }
        }

        /// <summary>
        /// This operation returns webs collection from current web.
        /// </summary>
        /// <returns></returns>
        public WSWebs GetWebCollection()
        {
            // ret stays null unless the call and the deserialization both succeed. If the
            // exception handler returns instead of throwing, the caller gets null.
            WSWebs ret = null;
            using (Webs webs = GetWebsService())
            {
                try
                {
                    XmlNode node = webs.GetWebCollection();
                    ret = XmlSerializerT<WSWebs>.Deserialize(node);
                }
                catch (System.Exception e)
                {
                    // Errors from the service call and from deserialization both go to the base
                    // class handler, not to the caller.
                    HandleWebServiceException(e);
                }
            }
            return ret;
        }

        public bool RemoveContentTypeXmlDocument(string contentTypeId, string documentUri)
        {
            using (Webs webs = GetWebsService())
            {
                XmlNode resultNode = webs.RemoveContentTypeXmlDocument(contentTypeId, documentUri);
                return Model.Global.NodeBoolResult(resultNode);
            }
        }

        /// <summary>
        /// Revert back all customized files from Site Pages and pages in Layouts folder.
        /// </summary>
        public void RevertAllFileContentStreams()
        {
            using (Webs webs = GetWebsService())
            {
                webs.RevertAllFileContentStreams();
            }
        }

        /// <summary>
        /// Revert back given file from customized version to original application definition.
        /// </summary>
        /// <param name="cssFile"></param>
        public void RevertCss(string cssFile)
        {
            using (Webs webs = GetWebsService())
            {
                webs.RevertCss(cssFile);
            }
        }

        /// <summary>
        /// Revert back given file from customized version to original application definition.
        /// </summary>
        /// <param name="fileUrl"></param>
        public void RevertFileContentStream(string fileUrl)
        {
            using (Webs webs = GetWebsService())
            {
                webs.RevertFileContentStream(fileUrl);
            }
        }

        public bool UpdateColumns(WSFields newFields
            , WSFields updateFields
            , WSFields deleteFields)
        {
            using (Webs webs = GetWebsService())
            {
                // The three field sets are serialized one by one and passed in the order new,
                // update, delete, which matches the service's parameter order.
                XmlNode nodeNewFields = XmlSerializerT<WSFields>.SerializeToXmlNode(newFields);
                XmlNode nodeUpdateFields = XmlSerializerT<WSFields>.SerializeToXmlNode(updateFields);
                XmlNode nodeDeleteFields = XmlSerializerT<WSFields>.SerializeToXmlNode(deleteFields);
                XmlNode resultNode = webs.UpdateColumns(nodeNewFields, nodeUpdateFields, nodeDeleteFields);
                return Model.Global.NodeBoolResult(resultNode);
            }
        }

        public bool UpdateContentType(string contentTypeId
            , WSContentType contentTypeProperties
            , WSFieldRefsContentType newFields
            , WSFieldRefsContentType updateFields
            , WSFieldRefsContentType deleteFields)
        {
            using (Webs webs = GetWebsService())
            {
                XmlNode nodeContentTypeProperties = XmlSerializerT<WSContentType>.SerializeToXmlNode(contentTypeProperties);
                XmlNode nodeNewFields = XmlSerializerT<WSFieldRefsContentType>.SerializeToXmlNode(newFields);
                XmlNode nodeUpdateFields = XmlSerializerT<WSFieldRefsContentType>.SerializeToXmlNode(updateFields);
                XmlNode nodeDeleteFields = XmlSerializerT<WSFieldRefsContentType>.SerializeToXmlNode(deleteFields);
                // The content type id comes first, then the properties node, then the new, update
                // and delete field-reference nodes, in that order.
                XmlNode resultNode = 
                    webs.UpdateContentType(contentTypeId, nodeContentTypeProperties, nodeNewFields, nodeUpdateFields, nodeDeleteFields);
                return Model.Global.NodeBoolResult(resultNode);
            }
        }

        public bool UpdateContentTypeXmlDocument(string contentTypeId, XmlDocument newDocument)
        {
            using (Webs webs = GetWebsService())
            {
                // The XmlDocument is passed as it is, with no XmlSerializerT step, because it is
                // already XML.
                XmlNode resultNode = webs.UpdateContentTypeXmlDocument(contentTypeId, newDocument);
                return Model.Global.NodeBoolResult(resultNode);
            }
        }

        /// <summary>
        /// Get web relative path from a page URL.
        /// </summary>
        /// <param name="pageUrl"></param>
        /// <returns></returns>
        public string WebUrlFromPageUrl(string pageUrl)
        {
            using (Webs webs = GetWebsService())
            {
                // The web path string returned by the service is passed back unchanged.
                return webs.WebUrlFromPageUrl(pageUrl);
            }
        }

        /// <summary>
        /// Check if the Webs web service can be called with the current credentials
        /// </summary>
        /// <returns>bool</returns>
        public bool AbleToGetWebsWebService()
        {
            // The result stays true only if GetWebCollection finishes without an exception. The
            // collection it returns is thrown away.
            bool ret = true;

            // The proxy is declared outside the try block so the finally block can dispose it. It
            // stays null if the constructor throws.
            Webs webs = null;
            try
            {
                // The setup matches GetWebsService, but here it runs inside the try block, so a
                // failure while setting up the proxy also gives false.
                webs = new Webs();
                webs.Credentials = Credentials;
                webs.Url = ServiceUrl;
                // The call is used only as a probe. Any exception it throws decides the result.
                webs.GetWebCollection();
            }
            catch (WebException we)
            {
                // A failed connection is thrown again rather than reported as false. This lets a
                // caller tell an unreachable host apart from a refused call. For example, a
                // WebException with status ProtocolError sets the result to false, but
                // ConnectFailure reaches the caller.
                if (we.Status == WebExceptionStatus.ConnectFailure)
                {
                    throw we;
                }
                ret = false;
            }
            catch (System.Exception)
            {
                // Any exception other than a WebException also gives false.
                ret = false;
            }
            finally
            {
                // The null check covers the case where the Webs constructor threw before the
                // variable was assigned.
                if (null != webs)
                {
                    webs.Dispose();
                }
            }
            return ret;
        }

    }
}
