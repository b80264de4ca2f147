/*
 * Describes a default Outlook folder setup: whether it is enabled or prompts, its name, entry ID
 * and store ID, the upload destination tied to it and the last upload time. It is written to XML
 * under the DefautFolderConfiguration root element.
 */
using System;
using System.Xml.Serialization;
using ElriFen.Common.Xml;

namespace ElriFen.OutlookIntegration.Common.Model
{
    [Serializable]
    [XmlRoot("DefautFolderConfiguration")]
    public class DefaultFolder
    {
        private bool isEnable = true;
        /// <summary>
        /// Starts as an empty UploadDestination, so AssociatedDestination is non-null until a
        /// caller replaces it.
        /// </summary>
        private UploadDestination associatedDestination = new UploadDestination();
        /// <summary>
        /// Holds DateTime.MinValue until a time is stored.
        /// </summary>
        private DateTime lastUploadedTime = DateTime.MinValue;
        private bool isPrompt = false;
        private string name = null;

        #region Accessors and Mutators

        public bool IsEnable
        {
            get { return isEnable; }
            set { isEnable = value; }
        }

        public bool IsPrompt
        {
            get { return isPrompt; }
            set { isPrompt = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string EntryID
        {
            get { return entryID; }
            set { entryID = value; }
        }

        public string StoreID
        {
            get { return storeID; }
            set { storeID = value; }
        }

        public UploadDestination AssociatedDestination
        {
            get { return associatedDestination; }
            set { associatedDestination = value; }
        }

        public DateTime LastUploadedTime
        {
            get { return lastUploadedTime; }
            set { lastUploadedTime = value; }
        }


        private string entryID = null;


        private string storeID = null;

        #endregion  

    }
}
