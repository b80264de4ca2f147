/*
 * Bundles what one upload needs: the list host, the server-relative URL, the mail metadata, the
 * mail manifest and the credentials, written to XML under the UploadingArgument root. Every member
 * starts null, and the class has no behavior of its own.
 */
using System.Xml.Serialization;


namespace ElriFen.OutlookIntegration.Common.Model
{
    [XmlRoot("UploadingArgument")]
    public class UploadArgument {

        #region Fields
        private string listHost;
        private string serverRelativeUrl;
        private MailMetadata metadata;
        private MailManifest manifest;
        private CredentialsConfiguration credentialsConfig;
        #endregion

        public string ListHost
        {
            get { return listHost; }
            set { listHost = value; }
        }
        public string ServerRelativeUrl
        {
            get { return serverRelativeUrl; }
            set { serverRelativeUrl = value; }
        }
        public MailMetadata Metadata {
            get { return metadata; }
            set { metadata = value; }
        }
        public MailManifest Manifest
        {
            get { return manifest; }
            set { manifest = value; }
        }
        public CredentialsConfiguration Credentials
        {
            get { return credentialsConfig; }
            set { credentialsConfig = value; }
        }
    }
}
