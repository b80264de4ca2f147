/*
 * Serializable record of a license state: category, availability, expiry date, allowed days, farm
 * ID, and registration and validity flags, with no logic of its own.
 */
using System;
using System.Xml.Serialization;

namespace ElriFen.OutlookIntegration.Common.Model
{
    [Serializable]
    public class LicenseStatus
    {
        private LicenseCategory category;
        /// <summary>
        /// Defaults: Available and LicenseValid start true, Registered false, ExpireDate
        /// DateTime.MinValue and AllowDays 0, so a new instance reads as available and valid but
        /// unregistered until set.
        /// </summary>
        private bool available = true;
        private DateTime expireDate = DateTime.MinValue;
        private int allowDays = 0;
        private string farmID;
        private bool registered = false;
        private bool licenseValid = true;

        public bool Registered {
            get { return this.registered; }
            set { this.registered = value; }
        }
        public LicenseCategory Category
        {
            get { return category; }
            set { category = value; }
        }

        public bool Available
        {
            get { return available; }
            set { available = value; }
        }

        public DateTime ExpireDate
        {
            get { return expireDate; }
            set { expireDate = value; }
        }

        public int AllowDays
        {
            get { return allowDays; }
            set { allowDays = value; }
        }

        public string FarmID
        {
            get { return farmID; }
            set { farmID = value; }
        }

        public bool LicenseValid
        {
            get { return licenseValid; }
            set { licenseValid = value; }
        }
    }
}
