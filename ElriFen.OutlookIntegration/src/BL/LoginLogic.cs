using System;
using ElriFen.OutlookIntegration.Model;
using ElriFen.WS.Wrapper.Model;
using ElriFen.WS.Wrapper;

namespace ElriFen.OutlookIntegration.BL
{
    /// <summary>
    /// Login Logic Class.
    /// </summary>
    public class LoginLogic
    {

        /// <summary>
        /// Last error message when user try to connect to SharePoint service.
        /// </summary>
        private string validateMsg = string.Empty;

        /// <summary>
        /// Gets login error message.
        /// </summary>
        public string LastErrorMsg
        {
            get { return validateMsg; }
            set { validateMsg = value; }
        }

        /// <summary>
        /// Create LoginDelegate.
        /// </summary>
        /// <param name="settings">Site settings.</param>
        /// <returns>Logon success or not.</returns>
        public delegate bool LoginDelegate(SiteSettings settings);

        /// <summary>
        /// Checks the user credentials are valid or not by invoke an async request.
        /// </summary>
        /// <param name="settings">Login settings.</param>
        /// <returns>True or false.</returns>
        public bool IsLoginValidAsync(SiteSettings settings)
        {
            // BeginInvoke followed at once by EndInvoke blocks the caller until ValidateLogin
            // finishes, so the call does not return before the check is done.
            LoginDelegate del = new LoginDelegate(ValidateLogin);
            IAsyncResult ar = del.BeginInvoke(settings, null, null);
            return del.EndInvoke(ar);
        }

        /// <summary>
        /// Checks the user credentials are valid or not.
        /// </summary>
        /// <param name="settings">SharePoint setting of user connection.</param>
        /// <returns>True or false.</returns>
        internal bool ValidateLogin(SiteSettings settings)
        {
            // Starts as true and is set to false by every failure path below, so only a connection
            // with enough rights returns true.
            bool result = true;
            string url = settings.SiteUrl;
            UserGroupWrapper service = new UserGroupWrapper(OIUtility.CreateCredentials(settings), url);
            try
            {
                WSUserRoles role = service.TestServiceConnection();
                if (!HasEnoughPermission(role))
                {
                    result = false;
                    // LastErrorMsg is set only on failure; a successful check leaves the previous
                    // message in place.
                    LastErrorMsg = LocalizedStrings.GetResourceText07();
                }
            }
            catch (WSException ex)
            {
                result = false;
                if (ex.ErrorType == WSErrorType.AccessDenied)
                {
                    validateMsg = LocalizedStrings.GetResourceText04();
                }
                else if (ex.ErrorType == WSErrorType.VersionNotSupported)
                {
                    validateMsg = LocalizedStrings.GetResourceText06();
                }
                else
                {
                    // Server errors other than access denied and unsupported version are shown
                    // with the wrapper's own error text inserted into the format string.
                    validateMsg = string.Format(LocalizedStrings.GetResourceText05(),ex.ErrorString);
                }
            }
            catch
            {
                // Any non-wrapper failure, such as a network error, is reported with the same
                // message as access denied.
                result = false;
                validateMsg = LocalizedStrings.GetResourceText04();
            }
            return result;
        }

        private bool HasEnoughPermission(WSUserRoles permissions)
        {
            UserPermmisionChecker permChecker = new UserPermmisionChecker();            
            // Permissions.Value is read without a null check, so a role result with no permissions
            // value throws here and is handled by the catch-all in ValidateLogin.
            return permChecker.DoesUserHasMinPermissions(Convert.ToInt64(permissions.Permissions.Value));
        }
    }
}
