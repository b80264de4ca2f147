/*
 * Wraps a list of OIField objects and converts it to and from XML through XmlSerializerT.
 */
using System;
using System.Collections.Generic;

namespace ElriFen.OutlookIntegration.Common.Model
{
    public class OIFieldCollection
    {
        List<OIField> fields = new List<OIField>();
        public List<OIField> Fields
        {
            get { return fields; }
            set { fields = value; }
        }

        /// <summary>
        /// Returns null if serialization throws; unlike OIContentTypeCollection.ToXml, the argument
        /// is passed to the serializer without a null check.
        /// </summary>
        public static string ToXml(OIFieldCollection fieldCollection)
        {
            string xmlField = null;
            try
            {
                xmlField =
                    ElriFen.Common.Xml.XmlSerializerT<OIFieldCollection>.Serialize(fieldCollection);
            }
            catch (Exception ex)
            { }
            return xmlField;
        }

        /// <summary>
        /// Returns null instead of throwing when the XML cannot be deserialized.
        /// </summary>
        public static OIFieldCollection XmlToOIFieldCollection(string xml)
        {
            OIFieldCollection fieldCollection = null;
            try
            {
                fieldCollection =
                    ElriFen.Common.Xml.XmlSerializerT<OIFieldCollection>.Deserialize(xml);
            }
            catch (Exception ex)
            { }
            return fieldCollection;
        }
    }
}
