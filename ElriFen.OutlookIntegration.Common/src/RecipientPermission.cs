/*
 * Pairs a recipient type with a role ID and is marked serializable.
 */
namespace ElriFen.OutlookIntegration.Common.Model
{
    using System;

    [Serializable]
    public class RecipientPermission
    {
        /// <summary>
        /// Defaults to 0, which matches no RecipientTypes member because To starts at 1.
        /// </summary>
        private RecipientTypes recipientType;
        private int roleId;

        public RecipientTypes RecipientType
        {
            get { return this.recipientType; }
            set { this.recipientType = value; }
        }

        public int RoleID
        {
            get { return this.roleId; }
            set { this.roleId = value; }

        }
    }
}
