/*
 * Records what is known about a document at its destination: whether it exists, whether access is
 * permitted, whether it is lockable or locked, whether upload is allowed, and its item ID.
 */
namespace ElriFen.OutlookIntegration.Common.Model
{
    public class DocumentState
    {
        private bool exists;
        /// <summary>
        /// The permission, lock and upload flags start true, while Exists and Locked start false,
        /// so a new instance describes an absent, unlocked document with everything allowed.
        /// </summary>
        private bool hasPermission = true;
        private bool canBeLocked = true;
        private bool locked;
        private bool allowUpload = true;
        /// <summary>
        /// Starts at -1 rather than 0 until ItemID is set.
        /// </summary>
        private int itemID = -1;

        public bool Exists
        {
            get { return this.exists; }
            set { this.exists = value; }
        }

        public bool HasPermission
        {
            get { return this.hasPermission; }
            set { this.hasPermission = value; }
        }

        public bool CanBeLocked
        {
            get { return this.canBeLocked; }
            set { this.canBeLocked = value; }
        }

        public bool Locked
        {
            get { return this.locked; }
            set { this.locked = value; }
        }

        public bool AllowUpload
        {
            get { return this.allowUpload; }
            set { this.allowUpload = value; }
        }

        public int ItemID
        {
            get { return this.itemID; }
            set { this.itemID = value; }
        }
    }
}
