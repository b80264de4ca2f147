// Stand-in for the maker's ElriFen.Common library (not part of this product): XmlSerializerT over XmlSerializer.
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace ElriFen.Common.Xml
{
    public static class XmlSerializerT<T>
    {
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(T));

        /// <summary>The object as an XML document; null gives a nil root that deserializes back to null.</summary>
        public static string Serialize(T value)
        {
            StringBuilder text = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true, Encoding = Encoding.UTF8 };
            using (XmlWriter writer = XmlWriter.Create(new StringWriter(text), settings))
            {
                serializer.Serialize(writer, value);
            }
            return text.ToString();
        }

        public static XmlNode SerializeToXmlNode(T value)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(Serialize(value));
            return document.DocumentElement;
        }

        /// <summary>Throws on bad input or on a document of another type.</summary>
        public static T Deserialize(string xml)
        {
            using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
            {
                return (T)serializer.Deserialize(reader);
            }
        }

        public static T Deserialize(XmlNode node)
        {
            using (XmlReader reader = new XmlNodeReader(node))
            {
                return (T)serializer.Deserialize(reader);
            }
        }
    }
}
