using System;
using System.Linq;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security.Principal;
using Microsoft.Win32.SafeHandles;

namespace TelroTo.Business.Helpers
{
    public class CredentialsHelper : ICredentialsHelper
    {
        #region Logon

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        static extern bool LogonUser(string lpszUsername, string lpszDomain, string lpszPassword, int dwLogonType, int dwLogonProvider, ref IntPtr phToken);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern Boolean CloseHandle(IntPtr handle);

        public bool IsUserAdmin(string fullUserName, string password)
        {
            string username = string.Empty;
            string domain = string.Empty;

            SplitDomainUserName(fullUserName, ref domain, ref username);
            return ValidateUserIsAdmin(username, password, domain);
        }

        /// <summary>
        /// A name with no backslash is kept untrimmed as the username, and 'CORP\bob' gives domain
        /// 'CORP' and username 'bob'. An empty domain then becomes '.', the local machine for
        /// LogonUser. Three or more parts set neither value, so the username stays empty and the
        /// domain becomes '.'. Null or empty input returns before the '.' step, so both stay empty.
        /// </summary>
        private void SplitDomainUserName(string fullname, ref string domain, ref string username)
        {
            if (string.IsNullOrEmpty(fullname))
            {
                domain = string.Empty;
                username = string.Empty;
                return;
            }

            string[] userComponents = fullname.Trim().Split(new char[] { '\\' });

            if (userComponents.Count() == 1)
            {
                domain = string.Empty;
                username = fullname;
            }
            else if (userComponents.Count() == 2)
            {
                domain = userComponents[0].Trim();
                username = userComponents[1].Trim();
            }

            if (string.IsNullOrEmpty(domain))
            {
                domain = ".";
            }
        }

       
        private static bool ValidateUserIsAdmin(string user, string password, string domain)
        {
            var userToken = IntPtr.Zero;

            try
            {
                // A failed logon turns the last Win32 error into an exception, so bad credentials
                // surface as a throw rather than as false.
                if (!LogonUser(user, domain, password, 4 /*LOGON32_LOGON_BATCH*/, 0 /*LOGON32_PROVIDER_DEFAULT*/, ref userToken))
                {
                    throw Marshal.GetExceptionForHR(Marshal.GetHRForLastWin32Error());
                }

                return IsUserTokenAdmin(userToken);
            }
            finally
            {
                CloseHandle(userToken);
            }
        }

        private static bool IsUserTokenAdmin(IntPtr userToken)
        {
            using (WindowsIdentity identity = new WindowsIdentity(userToken))
            {
                WindowsPrincipal principal = new WindowsPrincipal(identity);
                return principal.IsInRole(WindowsBuiltInRole.Administrator);
            }
        }
        #endregion
     
    }
}
