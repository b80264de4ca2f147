/*
 * Uploads file content through an Imaging service proxy, which GetImagingService builds from the
 * base class's credentials and service URL. ServiceName supplies WrapperBase.ImagingServiceName.
 * Upload creates a fresh proxy for each call, disposes it when the call ends and passes any
 * exception to HandleWebServiceException.
 */
using System.Net;
using ElriFen.WS.Wrapper.Reference.Imaging;
using ElriFen.WS.Wrapper.Model;
using System.Xml.Serialization;
using ElriFen.WS.Wrapper.Reference.UserGroup;
using ElriFen.WS.Wrapper.Reference.Lists;
using System.Xml;

namespace ElriFen.WS.Wrapper
{
    public class ImagingWrapper : WrapperBase
    {
        public override string ServiceName
        {
            get { return WrapperBase.ImagingServiceName; }
        }

        public ImagingWrapper(ICredentials credentials, string host)
            : base(credentials, host)
        { 
        }

        public ImagingWrapper(string username, string password, string domain, string host) :
            base(username,password,domain,host)
        {
        }

        protected Imaging GetImagingService()
        {
            Imaging imagingService = new Imaging();
            imagingService.Credentials = this.Credentials;
            imagingService.Url = this.ServiceUrl;
            return imagingService;
        }

        /// <summary>
        /// A failed service call throws a WSException, as the other wrappers' calls do. The returned
        /// node is not used.
        /// </summary>
        public void Upload(string listName, string folder, byte[] content, string fileName, bool overWrite)
        {
            // The using block disposes the proxy whether the upload succeeds or throws, since each
            // Upload owns the proxy it gets.
            using (Imaging imagingService = GetImagingService())
            {
                try
                {
                    imagingService.Upload(listName, folder, content, fileName, overWrite);
                }
                catch (System.Exception ex)
                {
                    // Every exception type is caught here, not only web ones, and handed to the
                    // base handler.
                    HandleWebServiceException(ex);
                }
            }
        }
    }
}
