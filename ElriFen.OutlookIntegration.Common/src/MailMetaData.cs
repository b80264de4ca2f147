/*
 * Keeps the list of content types a mail can be stored as, each with its field mapping and a
 * current flag. SetCurrentContentType moves the flag by ID, and CurrentContentType reads it back,
 * falling back to the first entry. The class also converts to and from XML under the
 * MailConfiguration root and deep-copies its entries into another instance.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ElriFen.Common.Xml;

namespace ElriFen.OutlookIntegration.Common.Model
{
    [XmlRoot("MailConfiguration")]
    public class MailMetadata {

        #region Fields

        private List<ContentTypeMetaData> contentTypeMDs = new List<ContentTypeMetaData>();

        #endregion

        #region Accessors and Mutators

        public List<ContentTypeMetaData> ContentTypeMDs {
            get { return contentTypeMDs; } 
            set { contentTypeMDs = value; }
        }

        public ContentTypeMetaData CurrentContentType
        {
            get
            {
                // When several entries are flagged, the loop keeps overwriting, so the last
                // flagged entry wins. With none flagged it returns the first entry; an empty list
                // then throws ArgumentOutOfRangeException.
                ContentTypeMetaData current = null;

                foreach (ContentTypeMetaData ctmd in ContentTypeMDs)
                {
                    if (ctmd.IsCurrentContentType)
                    {
                        current = ctmd;
                    }
                }
                if (null == current)
                {
                    current = contentTypeMDs[0];
                }
                return current;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Flags every entry whose ContentTypeID matches id ignoring case and clears all others; if
        /// none matches, all are cleared and CurrentContentType falls back to the first. id must be
        /// non-null when the list has entries.
        /// </summary>
        public void SetCurrentContentType(string id) {

            foreach (ContentTypeMetaData ctmd in contentTypeMDs)
            {
                if (id.Equals(ctmd.ContentTypeID, StringComparison.OrdinalIgnoreCase))
                {
                    ctmd.IsCurrentContentType = true;
                }
                else {
                    ctmd.IsCurrentContentType = false;
                }
            }
        }

        public static MailMetadata XmlToMailMetadata(String xml)
        {
            MailMetadata metadata = null;

            // Exceptions during deserialization are discarded and null is returned.
            try
            {
                metadata = XmlSerializerT<MailMetadata>.Deserialize(xml);
            }
            catch (Exception exp)
            {

            }

            return metadata;
        }
        public static String ToXml(MailMetadata metadata)
        {
            string xml = null;

            // Serialization failures are caught and reported only as a null result.
            try
            {
                xml = XmlSerializerT<MailMetadata>.Serialize(metadata);
            }
            catch (Exception exp)
            {

            }

            return xml;
        }

        /// <summary>
        /// 复制对象
        /// </summary>
        /// <param name="mailMetaData">目标对象</param>
        public void CopyTo(MailMetadata mailMetaData)
        {
            if (mailMetaData == null)
            {
                throw new ArgumentNullException();
            }

            // Appends copies to the destination's existing list without clearing it, so copying
            // twice duplicates entries; the destination's ContentTypeMDs must be non-null.
            if (ContentTypeMDs != null)
            {
                foreach (ContentTypeMetaData src in ContentTypeMDs)
                {
                    ContentTypeMetaData dst = new ContentTypeMetaData();

                    dst.ContentTypeName = src.ContentTypeName;
                    dst.ContentTypeID = src.ContentTypeID;
                    dst.IsCurrentContentType = src.IsCurrentContentType;

                    // Each copy gets its own MetaData filled field by field, so edits to the copy
                    // never reach the source; src.MetaDatas must be non-null here.
                    dst.MetaDatas = new MetaData();

                    src.MetaDatas.CopyTo(dst.MetaDatas);
                    mailMetaData.ContentTypeMDs.Add(dst);
                }
            }
        }

        #endregion
    }

}
