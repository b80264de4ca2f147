/*
 * Pairs a destination ID with the name it is shown under in Outlook; DefaultFolder holds one of
 * these as its associated destination.
 */
using System;
using System.Xml.Serialization;

namespace ElriFen.OutlookIntegration.Common.Model
{
    public class UploadDestination
    {
        #region Fields
        private string id;
        private string nameInOutlook;
        #endregion Fields

        #region Constructors
        public UploadDestination() { }
        public UploadDestination(string destinationID, string nameInOutlook)
        {
            this.ID = destinationID;
            this.NameInOutlook = nameInOutlook;
        }
        #endregion Constructors

        #region Accessors and Mutators
        public string ID
        {
            get { return id; }
            set { id = value; }
        }

        public string NameInOutlook
        {
            get { return nameInOutlook; }
            set { nameInOutlook = value; }
        }
        #endregion Accessors and Mutators

        /// <summary>
        /// Returns the Outlook name, so code that prints or displays the object shows that name; it
        /// is null for a new or cleared instance.
        /// </summary>
        public override string ToString()
        {
            return nameInOutlook;
        }

        public void CopyTo(UploadDestination dst) {
            // A null destination throws ArgumentNullException before either value is copied.
            if (dst == null)
            {
                throw new ArgumentNullException();
            }

            dst.ID = this.ID;
            dst.NameInOutlook = this.NameInOutlook;
        }

        /// <summary>
        /// 清空数据
        /// </summary>
        public void Clear() {
            // Resets both values to null, the same state the parameterless constructor gives.
            this.ID = null;
            this.NameInOutlook = null;
        }
    }
}
