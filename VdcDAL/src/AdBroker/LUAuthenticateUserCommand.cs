/*
 * Checks a local user's credentials with the Win32 LogonUserA call and, on success, returns the
 * matching user record carrying the supplied password. The base Execute runs ExecuteQuery. The
 * token handle from the logon is only used to prove the credentials and is closed on every path.
 */
namespace VdcDAL.AdBroker
{
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Security.Principal;
    using VdcUtils;
    using System;

    /// <summary>
    /// LUAuthenticateUserCommand inherits from LUBrokerCommandBase, which 
    /// inherits from BrokerCommandBase. Both of these classes are abstract
    /// and each class defines the type of AD command (e.g. LDAP, localuser,..)
    /// </summary>
    internal class LUAuthenticateUserCommand : LUBrokerCommandBase
    {
        /// <summary>
        /// Logon type 3 (network) with the default provider validates a password without creating
        /// an interactive session.
        /// </summary>
        public const int LOGON32_LOGON_NETWORK = 3;
        public const int LOGON32_PROVIDER_DEFAULT = 0;

        public static int LogonUserA(String lpszUserName, String lpszDomain, String lpszPassword, int dwLogonType, int dwLogonProvider, ref IntPtr phToken) { return Advapi32.Logon.LogonUserA(lpszUserName, lpszDomain, lpszPassword, dwLogonType, dwLogonProvider, ref phToken); }

        public static bool CloseHandle(IntPtr handle) { return Advapi32.Logon.CloseHandle(handle); }

        internal LUAuthenticateUserCommand(AdUserPasswordBaseParameters parameters) : base(parameters) { }

        protected override void ExecuteQuery()
        {
            AdUser user = null;
            IntPtr handle = IntPtr.Zero;
            try
            {
                // A nonzero result means the credentials were accepted; the user record is then
                // fetched by name through a separate directory action run by ADFactory.
                if (LogonUserA(LoginName, Domain, Password, LOGON32_LOGON_NETWORK, LOGON32_PROVIDER_DEFAULT, ref handle) != 0)
                {
                    //if exists get the object
                    user = (AdUser)ADFactory.Instance.RunAdAction(AdActionType.GetAdUserByUserName,
                                                                  new AdSearchByUserNameParameters(Parameters.SessionId, Domain,LoginName)).ReturnValue;
                    user.Password = Password;
                    ReturnValue = user;
                    Succeeded = true;
                }
                else
                {
                    // The parameterless Win32Exception picks up the last Win32 error, which is
                    // only logged as a warning; Succeeded stays unset, so the caller sees a failed
                    // authentication.
                    Win32Exception exception = new Win32Exception();
                    QLogger.Instance.Warn(string.Format("LogonUserA returned error code {0}: {1}", exception.ErrorCode, exception.Message));
                }
            }
            catch (Exception ex)
            {
                // Any exception, for example a null user from the lookup when Password is
                // assigned, is logged here and leaves Succeeded unset.
                QLogger.Instance.Warn("Failed authenticating " + LoginName + "@" + Domain, ex);
            }
            finally
            {
                if (handle != IntPtr.Zero)
                {
                    CloseHandle(handle);
                }
            }
        }
    }
}
