/*
 * Stores whether default credentials are used, plus an optional username, password and domain,
 * with value equality and a field-by-field copy. OISite holds one of these and compares and copies
 * it through OIUtility.
 */
using System;
using System.Xml.Serialization;

namespace ElriFen.OutlookIntegration.Common.Model
{
    public class CredentialsConfiguration {
        #region Fields
        /// <summary>
        /// Defaults to true, so a new instance means default credentials until UseDefault is set to
        /// false.
        /// </summary>
        private bool useDefault = true;
        private string username;
        private string password;
        private string domain;
        #endregion Fields

        public bool UseDefault
        {
            get { return useDefault; }
            set { useDefault = value; }
        }

        public string Username
        {
            get { return username; }
            set { username = value; }
        }

        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        public string Domain
        {
            get { return domain; }
            set { domain = value; }
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires the exact same runtime type, so an instance of a subclass never equals a
            // base instance.
            if (this.GetType() != obj.GetType())
            {
                return false;
            }

            // The cast argument makes this call resolve to the private
            // Equals(CredentialsConfiguration) overload below, as the more specific match, so it
            // does not recurse into this override.
            return Equals(obj as CredentialsConfiguration);
        }

        public void CopyTo(CredentialsConfiguration dst)
        {
            if (dst == null)
            {

                throw new ArgumentNullException();
            }
            dst.UseDefault = this.UseDefault;
            dst.Username = this.Username;
            dst.Password = this.Password;
            dst.Domain = this.Domain;
        }
        #region Private

        /// <summary>
        /// Compares UseDefault exactly and Username and Domain with OIUtility.OIEquals, which
        /// ignores case and treats null and empty as equal; Password takes no part. Example:
        /// (false, "Bob", null) equals (false, "bob", "").
        /// </summary>
        private bool Equals(CredentialsConfiguration config)
        {
            return config != null &&
                this.UseDefault == config.UseDefault &&
                OIUtility.OIEquals(this.Username, config.Username) &&
                OIUtility.OIEquals(this.Domain, config.Domain);
        }
        #endregion
    }
}
