/*
 * Holds a list of DocumentState entries with append, indexed read and write, and XML conversion
 * through XmlSerializerT. HasExistingDocument reports whether any entry has its Exists flag set.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using ElriFen.Common.Xml;

namespace ElriFen.OutlookIntegration.Common.Model
{
    public class DocumentStateCollection
    {
        #region Fields
        List<DocumentState> documentStates = new List<DocumentState>();
        #endregion

        #region public method
        public void Add(DocumentState state)
        {
            this.documentStates.Add(state);
        }

        public static string ToXml(DocumentStateCollection states)
        {
            string xml = null;
            // A null collection returns null without serializing; any exception from the
            // serializer is caught and also gives null.
            try
            {
                if (states != null)
                {
                    xml = XmlSerializerT<DocumentStateCollection>.Serialize(states);
                }
            }
            catch (Exception exp) {
            }

            return xml;
        }

        public static DocumentStateCollection XmlToDocumentStateCollection(string xml)
        {
            DocumentStateCollection states = null;
            // Null or empty input returns null, and so does any exception raised during
            // deserialization.
            try
            {
                if (!string.IsNullOrEmpty(xml))
                {
                    states = XmlSerializerT<DocumentStateCollection>.Deserialize(xml);
                }
            }
            catch (Exception exp)
            {

            }
            return states;
        }
        #endregion

        #region public properteis
        public List<DocumentState> DocumentStates { get { return documentStates; } }

        public int Count { get { return documentStates.Count; } }

        /// <summary>
        /// The setter replaces an entry in place and cannot append, so the index must already lie
        /// in 0 to Count-1.
        /// </summary>
        public DocumentState this[int index]
        {
            get
            {
                return this.documentStates[index];
            }
            set
            {
                this.documentStates[index] = value;
            }
        }
        /// <summary>
        /// Scans entries in order and stops at the first whose Exists is true; an empty collection
        /// gives false. Example: entries with Exists false, true, false return true after checking
        /// two of them.
        /// </summary>
        public bool HasExistingDocument
        {
            get
            {
                bool has = false;
                for (int i = 0; i < this.Count; i++)
                {
                    if (documentStates[i].Exists)
                    {
                        has = true;
                        break;
                    }
                }
                return has;
            }
        }

        #endregion
    }
}
