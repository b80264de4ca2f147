/*
 * Provides the null-tolerant comparisons used by the Equals methods of CredentialsConfiguration
 * and OISite.
 */
using System;

namespace ElriFen.OutlookIntegration.Common.Model
{
    public class OIUtility
    {
        #region public method
        /// <summary>
        /// Null and empty strings count as equal to each other; otherwise the comparison ignores
        /// case. Examples: (null, "") is true, ("Ab", "aB") is true, ("Ab", null) is false.
        /// </summary>
        public static bool OIEquals(string s1, string s2)
        {
            bool ret = false;

            if (string.IsNullOrEmpty(s1))
            {
                if (string.IsNullOrEmpty(s2))
                {
                    ret = true;
                }
            }
            else
            {
                ret = s1.Equals(s2, StringComparison.OrdinalIgnoreCase);
            }
            return ret;
        }

        /// <summary>
        /// Two nulls are equal and a single null is not; otherwise c1.Equals(c2) applies
        /// CredentialsConfiguration's value equality.
        /// </summary>
        public static bool OIEquals(CredentialsConfiguration c1, CredentialsConfiguration c2)
        {
            bool ret = false;

            if (c1 == null)
            {
                if (c2 == null)
                {
                    ret = true;
                }
            }
            else
            {
                ret = c1.Equals(c2);
            }

            return ret;
        }

        #endregion
    }
}
