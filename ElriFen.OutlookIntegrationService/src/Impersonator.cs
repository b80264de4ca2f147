using System;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.ComponentModel;

namespace ElriFen.OutlookIntegrationService
{
    /// <summary>
    /// Utility class used for user context impersonation
    /// </summary>
    public sealed class Impersonator:IDisposable
    {
        static WindowsIdentity appPoolIdentity;
        private WindowsImpersonationContext windowsImpersonationContext;
        private WindowsImpersonationContext appPoolImpersonationContext;

        // Import the DuplicateToken method.
        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool DuplicateToken(IntPtr hToken, int impersonationLevel, 
            ref IntPtr hNewToken);

        // Import the CloseHandle method.
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern bool CloseHandle(IntPtr handle);

        /// <summary>
        /// Constructor.
        /// It impersonates the application pool identity so the caller has all the needed permissions to operate.
        /// </summary>
        private Impersonator()
        {
            try
            {
                // Impersonating IntPtr.Zero first reverts to the process identity, so the later
                // Undo calls restore the caller's original context.
                appPoolImpersonationContext = WindowsIdentity.Impersonate(IntPtr.Zero);
                // The second context runs as the duplicated app pool identity; both are undone in
                // reverse order by UndoImpersonate.
                windowsImpersonationContext = AppPoolIdentity.Impersonate();
            }
            catch
            {
                // Reverts whichever context was already set before rethrowing, so a half-built
                // instance leaves no impersonation behind.
                UndoImpersonate();

                throw;
            }
        }

        /// <summary>
        /// Gets the identity of the application pool
        /// </summary>
        static WindowsIdentity AppPoolIdentity
        {
            get
            {
                // The identity is built once per process and cached; the lock keeps concurrent
                // first calls from duplicating the token twice.
                lock (typeof(Impersonator))
                {
                    if (appPoolIdentity == null)
                    {
                        // Read while running as the process identity, so this is the app pool
                        // token.
                        IntPtr hADLogonToken = WindowsIdentity.GetCurrent().Token;

                        if (hADLogonToken == IntPtr.Zero)
                        {
                            throw new ApplicationException("Cannot fetch the token of this application pool");
                        }

                        // Create a new token that can be safely used by the new WindowsIdentity object and that is guaranteed to be 
                        // valid until we Undo the user impersonation (the Dispose method does this)
                        if (!DuplicateToken(hADLogonToken, 2, ref hADLogonToken))
                        {
                            throw new Win32Exception(Marshal.GetLastWin32Error(), "Unable to duplicate AppPool's identity token.");
                        }

                        if (hADLogonToken == IntPtr.Zero)
                        {
                            throw new ApplicationException("Unable to duplicate AppPool's identity token.");
                        }

                        appPoolIdentity = new WindowsIdentity(hADLogonToken); // specifies user by token

                        // WindowsIdentity holds its own copy of the token, so the duplicate handle
                        // can be closed here.
                        CloseHandle(hADLogonToken);
                    }

                    return appPoolIdentity;
                }
            }
        }

        /// <summary>
        /// Impersonates the application pool identity
        /// </summary>
        /// <returns>New instance of the Impersonator class</returns>
        public static Impersonator ImpersonateAppPoolIdentity()
        {
            return new Impersonator();
        }

        /// <summary>
        /// Reverts impersonation.
        /// </summary>
        public void Dispose()
        {
            InternalDispose(true);
            // There is no finalizer; disposing is the only way impersonation gets reverted, so use
            // this in a using block.
            GC.SuppressFinalize(this);
        }

        private void InternalDispose(bool disposing)
        {
            if (disposing)
            {
                UndoImpersonate();
            }
        }

        private void UndoImpersonate()
        {
            // Undone in reverse of the order set in the constructor; each field is nulled so
            // repeated calls do nothing.
            if (windowsImpersonationContext != null)
            {
                windowsImpersonationContext.Undo();
                windowsImpersonationContext = null;
            }

            if (appPoolImpersonationContext != null)
            {
                appPoolImpersonationContext.Undo();
                appPoolImpersonationContext = null;
            }
        }
    }
}
