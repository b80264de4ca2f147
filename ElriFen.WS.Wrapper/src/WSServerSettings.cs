/*
 * Holds three server values as plain strings with no XML attributes, so XmlSerializer reads and
 * writes each as a child element named after its property.
 */
using System.Xml.Serialization;

namespace ElriFen.WS.Wrapper
{
    public class WSServerSettings
    {
        private string serverVersion;

        public string ServerVersion
        {
            get { return serverVersion; }
            set { serverVersion = value; }
        }
        private string recycleBinEnabled;

        /// <summary>
        /// Kept as text, so its value is never checked as a boolean.
        /// </summary>
        public string RecycleBinEnabled
        {
            get { return recycleBinEnabled; }
            set { recycleBinEnabled = value; }
        }

        private string serverRelativeUrl;

        public string ServerRelativeUrl
        {
            get { return serverRelativeUrl; }
            set { serverRelativeUrl = value; }
        }
    }
}
