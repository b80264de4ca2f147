/*
 * Wraps the SharePoint Copy web service proxy. Each call builds a new proxy with the base class's
 * credentials and service URL, runs the copy, disposes the proxy, and passes any exception to the
 * base handler.
 */
using System;
using System.Net;
using ElriFen.WS.Wrapper.Reference.Copy;

namespace ElriFen.WS.Wrapper
{
    public class CopyWrapper : WrapperBase
    {
        public override string ServiceName
        {
            get { return CopyServiceName; }
        }

        public CopyWrapper(ICredentials credentials, string host)
            : base(credentials, host)
        {
        }

        /// <summary>
        /// The generated proxy starts with a localhost default URL, so it is pointed at this
        /// wrapper's ServiceUrl here. The caller owns the proxy and must dispose it.
        /// </summary>
        protected Copy GetCopyService()
        {
            Copy copyService = new Copy();
            copyService.Credentials = this.Credentials;
            copyService.Url = this.ServiceUrl;
            return copyService;
        }

        /// <summary>
        /// Copies the stream into each destination URL, setting the given fields; results holds
        /// one CopyResult per destination. A failed call is raised as a WSException.
        /// </summary>
        public uint CopyIntoItems(string sourceUrl, string[] destinationUrls, FieldInformation[] fields, byte[] stream, out CopyResult[] results)
        {
            // Preset so that, if the exception handler returns instead of throwing, the method
            // returns 0 and null results.
            uint returnValue = 0;
            results = null;
            using (Copy copyService = GetCopyService())
            {
                try
                {
                    returnValue = copyService.CopyIntoItems(sourceUrl, destinationUrls, fields, stream, out results);
                }
                catch (Exception ex)
                {
                    HandleWebServiceException(ex);
                }
            }
            return returnValue;
        }
    }
}
