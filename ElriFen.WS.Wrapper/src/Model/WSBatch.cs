/*
 * Models the Batch element that XmlSerializer writes, with each scalar property as an attribute
 * and each WSMethod as a repeated Method child. OnError and DateInUtc start as Continue and True,
 * so they appear in the output unless replaced. The other string attributes are left out while
 * null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ElriFen.WS.Wrapper.Model
{
    [XmlRoot("Batch")]
    public class WSBatch
    {
        string onError = "Continue";

        [XmlAttribute]
        public string OnError
        {
            get
            {
                return onError;
            }
            set
            {
                onError = value;
            }
        }

        string listVersion;

        [XmlAttribute]
        public string ListVersion
        {
            get
            {
                return listVersion;
            }
            set
            {
                listVersion = value;
            }
        }

        string version;

        [XmlAttribute]
        public string Version
        {
            get
            {
                return version;
            }
            set
            {
                version = value;
            }
        }

        string viewName;

        [XmlAttribute]
        public string ViewName
        {
            get
            {
                return viewName;
            }
            set
            {
                viewName = value;
            }
        }

        List<WSMethod> methods;

        /// <summary>
        /// XmlElement on a list writes each item directly as a Method element with no wrapping
        /// element, and a null list writes no Method elements.
        /// </summary>
        [XmlElement("Method")]
        public List<WSMethod> Methods
        {
            get
            {
                return methods;
            }
            set
            {
                methods = value;
            }
        }

        [XmlAttribute]
        public string RootFolder { get; set; }

        /// <summary>
        /// Kept as a string, so the text True is written exactly as given rather than as a
        /// lowercase xs:boolean.
        /// </summary>
        string dateInUtc = "True";

        [XmlAttribute]
        public string DateInUtc
        {
            get
            {
                return dateInUtc;
            }
            set
            {
                dateInUtc = value;
            }
        }
    }
}
