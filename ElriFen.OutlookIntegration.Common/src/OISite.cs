/*
 * Describes a site by ID, URL, farm ID and farm URL together with its credentials. Equals treats
 * two sites as equal when farm ID, site ID and credentials match. CopyTo copies the descriptive
 * fields and then the credentials, reusing the destination's credentials object where it has one.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ElriFen.OutlookIntegration.Common.Model
{
    public class OISite
    {

        #region Fields

        private string id;
       
        private string url;
       
        private string farmID;
        
        private string farmUrl;

        /// <summary>
        /// Starts as a fresh CredentialsConfiguration, so Credentials is non-null unless set to
        /// null.
        /// </summary>
        private CredentialsConfiguration credentials = new CredentialsConfiguration();

        #endregion

        #region Constructors
        public OISite() { }

        public OISite(string id, string url, string farmID, string farmUrl)
        {
            this.ID = id;
            this.Url = url;
            this.farmID = farmID;
            this.farmUrl = farmUrl;
        }
        #endregion Constructors


        #region Accessors and Mutators

        public string ID
        {
            get { return id; }
            set { id = value; }
        }

        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        public string FarmID
        {
            get { return farmID; }
            set { farmID = value; }
        }

        public string FarmUrl
        {
            get { return farmUrl; }
            set { farmUrl = value; }
        }

        public CredentialsConfiguration Credentials
        {
            get { return credentials; }
            set { credentials = value; }
        }

        #endregion

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (Object.ReferenceEquals(this, obj))
            {
                return true;
            }

            // Exact type check, so a subclass instance never compares equal to an OISite.
            if (this.GetType() != obj.GetType())
            {
                return false;
            }            

            // The cast makes this call resolve to the private typed Equals below, not back to this
            // override.
            return Equals(obj as OISite);
        }

        /// <summary>
        /// 将站点的属性拷贝到目标站点
        /// </summary>
        /// <param name="dst">目标站点</param>
        public void CopyTo(OISite dst)
        {
            if (dst == null)
            {
                throw new ArgumentNullException();
            }
            dst.ID = this.ID;
            dst.Url = this.Url;
            dst.FarmID = this.FarmID;
            dst.FarmUrl = this.FarmUrl;
            // Credentials are copied through CopyCredentialsTo, so the destination keeps its own
            // object rather than sharing the source's.
            this.CopyCredentialsTo(dst);
        }
        /// <summary>
        /// 将站点的凭据拷贝到目标站点的凭据属性
        /// </summary>
        /// <param name="dst">目标站点</param>
        public void CopyCredentialsTo(OISite dst)
        {
            if (dst == null)
            {
                throw new ArgumentNullException();
            }
            // A null source clears the destination's credentials to match.
            if (this.Credentials == null)
            {
                dst.Credentials = null;
                return;
            }

            // A destination without credentials gets a new object, which is then filled. An
            // existing one is overwritten in place, so anything else holding that object sees the
            // change.
            if (dst.Credentials == null)
            {
                dst.Credentials = new CredentialsConfiguration();
            }
            this.Credentials.CopyTo(dst.Credentials);
        }

        #region Private
        /// <summary>
        /// 判断是否相等
        /// <remarks>
        /// <list type="bullet">
        ///     <item>FarmID、ID和credentials是否都相等</item>
        /// </list></remarks>
        /// </summary>
        /// <param name="site">另一个对象</param>
        /// <returns>是否相等</returns>
        private bool Equals(OISite site)
        {
            // Url and FarmUrl take no part. Example: sites with FarmID "F1" and "f1", the same ID
            // and both holding new CredentialsConfiguration instances are equal even with
            // different URLs.
            return site != null &&
                OIUtility.OIEquals(this.FarmID, site.FarmID) &&
                OIUtility.OIEquals(this.ID, site.ID) &&
                OIUtility.OIEquals(this.Credentials, site.Credentials);
        }
        #endregion
    }
}
