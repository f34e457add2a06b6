// Stand-in for advapi32's LogonUserA and kernel32's CloseHandle (Windows only): a network logon checks the
// name and password against this machine's local accounts (LocalAccounts); a failed sign-in stays a failure.
using System;
using System.Collections.Generic;

namespace Advapi32
{
    public static class Logon
    {
        private const int ERROR_LOGON_FAILURE = 1326;
        private const int ERROR_NO_SUCH_DOMAIN = 1355;

        private static readonly HashSet<long> openTokens = new HashSet<long>();
        private static long lastToken;

        /// <summary>
        /// The last error of the calling thread's last LogonUserA (0 after a success).
        /// </summary>
        [ThreadStatic]
        public static int LastError;

        /// <summary>
        /// Nonzero on success, with token set to a handle that CloseHandle releases. Only local
        /// accounts of this machine can log on (domain null, ".", "localhost" or the machine name).
        /// </summary>
        public static int LogonUserA(string userName, string domain, string password, int logonType, int logonProvider, ref IntPtr token)
        {
            token = IntPtr.Zero;
            if (!LocalAccounts.IsThisMachine(domain))
            {
                LastError = ERROR_NO_SUCH_DOMAIN;
                return 0;
            }
            if (!LocalAccounts.CheckPassword(userName, password))
            {
                LastError = ERROR_LOGON_FAILURE;
                return 0;
            }
            lock (openTokens)
            {
                lastToken++;
                openTokens.Add(lastToken);
                token = new IntPtr(lastToken);
            }
            LastError = 0;
            return 1;
        }

        public static bool CloseHandle(IntPtr handle)
        {
            lock (openTokens)
            {
                return openTokens.Remove(handle.ToInt64());
            }
        }
    }
}
