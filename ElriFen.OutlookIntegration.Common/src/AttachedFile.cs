using System;
using System.Xml.Serialization;

namespace ElriFen.OutlookIntegration.Common.Model
{
    /// <summary>
    /// Options for saving attached files, serialized under the root AttachedFileConfiguration.
    /// </summary>
    [Serializable]
    [XmlRoot("AttachedFileConfiguration")]
    public class AttachedFile
    {
        /// <summary>
        /// Indicates whether enable the option of saving attached files as SharePoint documents.
        /// </summary>
        public bool IsEnable
        {
            get { return isEnable; }
            set { isEnable = value; }
        }

        /// <summary>
        /// Indicates whether prompt the option of saving attached files as SharePoint documents.
        /// </summary>
        public bool IsPrompt
        {
            get { return isPrompt; }
            set { isPrompt = value; }
        }

        public UploadDestination Destination
        {
            get { return destination; }
            set { destination = value; }
        }


        private bool isEnable;
        private bool isPrompt;
        private UploadDestination destination = new UploadDestination();

        /// <summary>
        /// Reset all members to initial values.
        /// </summary>
        public void Clear()
        {
            IsEnable = false;
            IsPrompt = false;
            Destination.Clear();
        }
    }
}
