/*
 * Holds one content type's name, ID, a current-selection flag and its MetaData field mapping, and
 * converts it to and from XML through the XmlSerializerT helper. MailMetadata keeps a list of
 * these objects and uses the flag to pick the current one.
 */
using System;
using System.Xml.Serialization;
using ElriFen.Common.Xml;

namespace ElriFen.OutlookIntegration.Common.Model
{
    public class ContentTypeMetaData {

        #region Fields

        private string contentTypeName = String.Empty; 

        private string contentTypeID = String.Empty; 

        private bool isCurrentContentType = false;
       
        /// <summary>
        /// Starts as a fresh MetaData instance, so MetaDatas is non-null unless a caller sets it to
        /// null. MailMetadata.CopyTo calls MetaDatas.CopyTo with no null check.
        /// </summary>
        private MetaData metaDatas = new MetaData();

        #endregion

        #region Accessors and Mutators

        /// <summary>
        /// Name and ID are marked to be written as XML attributes of the element rather than as
        /// child elements.
        /// </summary>
        [XmlAttribute("ContentTypeName")]
        public string ContentTypeName {
            get {return contentTypeName;}
            set { contentTypeName = value; }
        }

        [XmlAttribute("ContentTypeID")]
        public string ContentTypeID {
            get { return contentTypeID;}
            set { contentTypeID = value; }
        }

        /// <summary>
        /// MailMetadata.SetCurrentContentType sets this flag true on entries whose ID matches and
        /// false on all others.
        /// </summary>
        public bool IsCurrentContentType {
            get { return isCurrentContentType ;}           
            set {  isCurrentContentType = value; } 
        }

        public MetaData MetaDatas {
            get {return metaDatas;}
            set {metaDatas = value;}
        }

        #endregion

        /// <summary>
        /// 将XML转换为content type meta data对象
        /// </summary>
        /// <param name="xml">XML</param>
        /// <returns>content type meta data对象</returns>
        public static ContentTypeMetaData XmlToContentTypeMetaData(string xml) {

            ContentTypeMetaData contentTypeMetaData = null;

            // Any exception thrown while deserializing is caught and discarded, so malformed input
            // gives null instead of an exception; callers must test the result for null.
            try
            {
                contentTypeMetaData = XmlSerializerT<ContentTypeMetaData>.Deserialize(xml);
            }
            catch (Exception exp) {

            }
            return contentTypeMetaData;
        }

        /// <summary>
        /// 将content type meta data对象转换为XML
        /// </summary>
        /// <param name="contentTypeMetaData">content type meta data对象</param>
        /// <returns>XML</returns>
        public static string ToXml(ContentTypeMetaData contentTypeMetaData)
        {
            string xml = null;

            // As with parsing, any serialization exception is caught and null is returned in place
            // of the XML.
            try
            {
                xml = XmlSerializerT<ContentTypeMetaData>.Serialize(contentTypeMetaData);
            }
            catch (Exception exp)
            {

            }
            return xml;
        }

    }
}
