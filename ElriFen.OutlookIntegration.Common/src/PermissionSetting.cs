/*
 * Holds the permission setup for one list in one web: an enabled flag and a list of recipient
 * permissions, each identified by recipient type and role ID. Contains and Remove find an entry by
 * that pair.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ElriFen.OutlookIntegration.Common.Model
{
    [Serializable]
    public class PermissionSetting
    {
        #region Fields
        private string webId;
        private string listId;
        private bool enabled;
        /// <summary>
        /// Starts empty and non-null; Count reads it directly, so it must not be set to null.
        /// </summary>
        private List<RecipientPermission> recipientPermissions = new List<RecipientPermission>();
        #endregion

        public string WebID {
            get { return this.webId; }
            set { this.webId = value; }
        }

        public string ListID {
            get { return this.listId; }
            set { this.listId = value; }
        }

        public bool Enabled {
            get { return this.enabled; }
            set { this.enabled = value; }
        }

        public List<RecipientPermission> RecipientPermissions {
            get { return this.recipientPermissions; }
            set { this.recipientPermissions = value; }
        }
        public int Count {
            get { return recipientPermissions.Count; }
        }
        #region Methods
        /// <summary>
        /// Returns true at the first entry matching both recipient type and role ID; an empty list
        /// returns false without scanning.
        /// </summary>
        public bool Contains(RecipientTypes recipientType, int roleId) {
            bool ret = false;
            if (this.Count > 0) {
                foreach (RecipientPermission rp in this.recipientPermissions)
                {
                    if (rp.RecipientType == recipientType && rp.RoleID == roleId)
                    {
                        ret = true;
                        break;
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Removes only the first matching entry. Breaking right after List.Remove keeps the
        /// foreach from advancing over the changed list, which would throw.
        /// </summary>
        public bool Remove(RecipientTypes recipientType, int roleId)
        {
            bool ret = false;
            foreach (RecipientPermission rp in this.recipientPermissions)
            {
                if (rp.RecipientType == recipientType && rp.RoleID == roleId)
                {
                    ret = this.recipientPermissions.Remove(rp);
                    break;
                }
            }
            return ret;
        }
        #endregion Methods
    }
}
