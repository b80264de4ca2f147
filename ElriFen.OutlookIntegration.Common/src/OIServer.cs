/*
 * Pairs a server address with that server's credential settings.
 */
namespace ElriFen.OutlookIntegration.Common.Model
{
    public class OIServer
    {
        private string address;
        /// <summary>
        /// Created with the object, so CredentialsConfig is non-null on a new instance unless the
        /// setter assigns null.
        /// </summary>
        private CredentialsConfiguration credentialsConfig = new CredentialsConfiguration();

        public string Address
        {
            get { return this.address; }
            set { this.address = value; }
        }

        public CredentialsConfiguration CredentialsConfig
        {
            get { return this.credentialsConfig; }
            set { this.credentialsConfig = value; }
        }
    }
}
