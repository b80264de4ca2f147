/*
 * Keeps PermissionSetting entries keyed by ListID. AddOrUpdate appends a new setting or replaces
 * the one with the same ListID, Remove deletes by ListID, and GetPermissionSetting finds one. All
 * matching uses string ==, which is case-sensitive and treats two nulls as equal.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ElriFen.OutlookIntegration.Common.Model
{
    [Serializable]
    public class PermissionSettingCollection
    {
        private List<PermissionSetting> permissionSettings = new List<PermissionSetting>();

        public List<PermissionSetting> PermissionSettings
        {
            get { return permissionSettings; }
            set { permissionSettings = value; }
        }

        public int Count
        {
            get
            {
                return permissionSettings.Count;
            }
        }

        /// <summary>
        /// Matches on ListID only and ignores WebID, so settings for the same list ID in different
        /// webs count as the same entry. setting must be non-null when the collection has entries.
        /// </summary>
        public bool Contains(PermissionSetting setting)
        {
            bool ret = false;
            if (this.Count > 0)
            {
                foreach (PermissionSetting ps in this.permissionSettings)
                {
                    if (ps.ListID == setting.ListID)
                    {
                        ret = true;
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// When all additions go through this method, each ListID appears at most once. Example:
        /// with entries for L1 and L2, adding a new L1 setting removes the old L1 and appends the
        /// new one, leaving the order L2, L1.
        /// </summary>
        public void AddOrUpdate(PermissionSetting setting) {
            if (this.Contains(setting))
            {
                this.Update(setting);
            }
            else {
                this.Add(setting);
            }
        }
        public bool Remove(PermissionSetting setting)
        {
            bool ret = false;
            if (this.Count > 0)
            {
                foreach (PermissionSetting ps in this.permissionSettings)
                {
                    // Only the first match is removed; the break stops the foreach before it
                    // advances over the changed list.
                    if (ps.ListID == setting.ListID)
                    {
                        ret = this.permissionSettings.Remove(ps);
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns the first setting whose ListID equals listId, or null when none does.
        /// </summary>
        public PermissionSetting GetPermissionSetting(string listId)
        {
            PermissionSetting ret = null;
            if (this.Count > 0)
            {
                foreach (PermissionSetting ps in this.permissionSettings)
                {
                    if (ps.ListID == listId)
                    {
                        ret = ps;
                        break;
                    }
                }
            }
            return ret;
        }


        private void Add(PermissionSetting setting)
        {
            this.permissionSettings.Add(setting);
        }

        private void Update(PermissionSetting setting)
        {
             // AddOrUpdate calls this only after Contains found a match, so Remove succeeds there
             // and the new setting goes to the end of the list, not into the old position.
             if (this.Remove(setting))
             {
                 this.permissionSettings.Add(setting);
             }
        }
    }
}
