/*
 * Wraps a list of Document objects with append, count and indexed read access, and converts the
 * whole collection to and from XML through XmlSerializerT.
 */
using System;
using System.Collections.Generic;

using ElriFen.Common.Xml;

namespace ElriFen.OutlookIntegration.Common.Model
{
    public class DocumentCollection
    {
        #region Fields
        List<Document> documents = new List<Document>();
        #endregion

        #region public method
        public void Add(Document document)
        {
            this.documents.Add(document);
        }

        public static string ToXml(DocumentCollection documents)
        {
            string xml = null;
            // A null collection gives null without calling the serializer; any serialization
            // exception is caught and also yields null.
            try
            {
                if (documents != null)
                {
                    xml = XmlSerializerT<DocumentCollection>.Serialize(documents);
                }
            }
            catch (Exception exp)
            {

            }

            return xml;
        }

        public static DocumentCollection XmlToDocumentCollection(string xml)
        {
            DocumentCollection documents = null;
            // Null or empty text yields null, as does any exception thrown during deserialization.
            try
            {
                if (!string.IsNullOrEmpty(xml))
                {
                    documents = XmlSerializerT<DocumentCollection>.Deserialize(xml);
                }
            }
            catch (Exception exp)
            {

            }
            return documents;
        }
        #endregion

        #region public properties
        public List<Document> Documents { get { return documents; } }

        public int Count { get { return documents.Count; } }

        /// <summary>
        /// Read-only indexer; an index outside 0 to Count-1 throws ArgumentOutOfRangeException from
        /// List&lt;T&gt;.
        /// </summary>
        public Document this[int index]
        {
            get
            {
                return this.documents[index];
            }
        }
        #endregion
    }
}
