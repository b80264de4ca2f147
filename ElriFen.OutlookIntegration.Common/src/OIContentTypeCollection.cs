/*
 * Holds a list of OIContentType objects, exposed as Fields, together with an EnableContentType
 * flag. It converts the collection to and from XML through XmlSerializerT.
 */
using System;
using System.Collections.Generic;
using ElriFen.Common.Xml;


namespace ElriFen.OutlookIntegration.Common.Model
{
    public class OIContentTypeCollection
    {
        private bool enableContentType;
        List<OIContentType> fields = new List<OIContentType>();

        public bool EnableContentType
        {
            get { return enableContentType; }
            set { enableContentType = value; }
        }

        public List<OIContentType> Fields
        {
            get { return fields; }
            set { fields = value; }
        }

        /// <summary>
        /// Returns null for a null collection or when serialization throws; the exception is
        /// swallowed.
        /// </summary>
        public static string ToXml(OIContentTypeCollection contentTypes)
        {
            string xmlField = null;
            try
            {
                if (contentTypes != null)
                {
                    xmlField =
                        ElriFen.Common.Xml.XmlSerializerT<OIContentTypeCollection>.Serialize(contentTypes);
                }
            }
            catch (Exception ex)
            { }
            return xmlField;
        }

        /// <summary>
        /// Returns null for null or empty XML, or when deserialization throws.
        /// </summary>
        public static OIContentTypeCollection XmlToOIContentTypeCollection(string xml)
        {
            OIContentTypeCollection contentTypes = null;
            try
            {
                if (!string.IsNullOrEmpty(xml))
                {
                    contentTypes =
                        ElriFen.Common.Xml.XmlSerializerT<OIContentTypeCollection>.Deserialize(xml);
                }
            }
            catch (Exception ex)
            { }
            return contentTypes;
        }
    }
}
