/*
 * Holds a client's LicenseStatus entries, one per farm. It answers whether any entry is available
 * or registered, and finds the entry for a given farm. GetCurrent matches farms through
 * OIUtility.OIEquals. Contains, Remove and the update path compare FarmID with ordinal string
 * equality instead. AddOrUpdate replaces an entry by removing it and appending the new one.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ElriFen.OutlookIntegration.Common;

namespace ElriFen.OutlookIntegration.Common.Model
{
    /// <summary>
    /// The License status information in local
    /// </summary>
    [Serializable]
    public class LicenseStatusCollection
    {
        List<LicenseStatus> licenses = new List<LicenseStatus>();

        public List<LicenseStatus> Licenses
        {
            get { return licenses; }
            set { licenses = value; }
        }

        /// <summary>
        /// True when the license for any farm is Available, false for an empty list; unlike
        /// GetCurrent(farmID).Available, it is not tied to one farm.
        /// </summary>
        public bool Available
        {
            get {
                bool available = false;
                foreach (LicenseStatus license in Licenses)
                {
                    if (license.Available)
                    {
                        available = true;
                    }
                }
                return available;
            }
        }

        /// <summary>
        /// True when the license for any farm is Registered, false for an empty list, with no farm
        /// filter.
        /// </summary>
        public bool Registered
        {
            get {
                bool registered = false;
                foreach (LicenseStatus license in Licenses)
                {
                    if (license.Registered)
                    {
                        registered = true;
                    }
                }
                return registered;
            }
        }

        public Int32 Count
        {
            get { return licenses.Count; }
        }

        /// <summary>
        /// The loop does not stop at a match, so the last matching entry is returned; the result is
        /// null when no FarmID matches.
        /// </summary>
        public LicenseStatus GetCurrent(string farmID)
        {
            LicenseStatus li = null;
            foreach (LicenseStatus license in Licenses)
            {
                if (OIUtility.OIEquals(license.FarmID, farmID))
                {
                    li= license;
                }
            }
            return li;
        }

        public Boolean Contains(String farmID)
        {
            Boolean flag = false;
            if (Count > 0)
            {
                foreach (LicenseStatus license in Licenses)
                {
                    if (license.FarmID == farmID)
                    {
                        flag = true;
                        break;
                    }
                }
            }
            return flag;
        }

        public Boolean Add(LicenseStatus license)
        {
            Boolean flag = false;
            Licenses.Add(license);
            if (Contains(license.FarmID))
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// Removes the first entry with this FarmID. Returns true when none remains, including when
        /// none existed, and false if a duplicate is still present.
        /// </summary>
        public Boolean Remove(string farmID)
        {
            Boolean flag = true;
            Int32 loop = Count;
            for (Int32 i = 0; i < loop; i++)
            {
                if (Licenses[i].FarmID == farmID)
                {
                    Licenses.Remove(Licenses[i]);
                    break;
                }
            }
            if (Contains(farmID))
            {
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// Replaces an existing entry for the farm or appends a new one; a replaced entry moves to
        /// the end of the list.
        /// </summary>
        public bool AddOrUpdate(LicenseStatus license)
        {
            Boolean flag = false;
            if (Contains(license.FarmID))
            {
                flag = Update(license);
            }
            else
            {
                flag = Add(license);
            }
            return flag;
        }

        /// <summary>
        /// Appends only when Remove reports that no entry for the farm is left.
        /// </summary>
        private Boolean Update(LicenseStatus license)
        {
            Boolean flag = false;
            if (Remove(license.FarmID))
            {
                Licenses.Add(license);
                if (Contains(license.FarmID))
                {
                    flag = true;
                }
            }
            return flag;
        }
    }
}
