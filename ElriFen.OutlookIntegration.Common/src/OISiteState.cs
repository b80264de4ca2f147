/*
 * Snapshot of a site's ID and URL, its farm's ID and URL, and its LicenseStatus, with static
 * conversion to and from XML through XmlSerializerT.
 */
using System;
using System.Xml.Serialization;

using ElriFen.Common.Xml;

namespace ElriFen.OutlookIntegration.Common.Model
{
    public class OISiteState
    {
        private String siteID;
        private String siteUrl;
        private String farmID;
        private String farmUrl;
        /// <summary>
        /// No default instance; LicenseStatus stays null until assigned.
        /// </summary>
        private LicenseStatus licenseStatus;


        public static string ToXml(OISiteState state)
        {
            string xml = null;

            try
            {
                // A null state returns null without serializing; any serializer exception is
                // caught and also returns null.
                if (state != null)
                {
                    xml = XmlSerializerT<OISiteState>.Serialize(state);
                }
            }
            catch (Exception exp) 
            {

            }

            return xml;
        }

        public static OISiteState XmlToOISiteState(string xml)
        {
            OISiteState state = null;
            try
            {
                // Null or empty input returns null, and so does any exception raised by
                // deserialization.
                if (!string.IsNullOrEmpty(xml))
                {
                    state = XmlSerializerT<OISiteState>.Deserialize(xml);
                }
            }

            catch (Exception exp)
            {

            }
            return state;
        }

        public string SiteID
        {
            get { return siteID; }
            set { siteID = value; }
        }

        public string SiteUrl
        {
            get { return siteUrl; }
            set { siteUrl = value; }
        }

        public string FarmID
        {
            get { return farmID; }
            set { farmID = value; }
        }

        public string FarmUrl
        {
            get { return farmUrl; }
            set { farmUrl = value; }
        }

        public LicenseStatus LicenseStatus
        {
            get { return licenseStatus; }
            set { licenseStatus = value; }
        }
    }
}
