// Stand-in for the host platform's SecureString helpers.
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Lantedor
{
    public static class SecureStringUtilities
    {
        /// <summary>The plain text of the secure string; null for null.</summary>
        public static string ToUnsecureString(this SecureString secureString)
        {
            if (secureString == null)
            {
                return null;
            }

            IntPtr text = IntPtr.Zero;
            try
            {
                text = Marshal.SecureStringToGlobalAllocUnicode(secureString);
                return Marshal.PtrToStringUni(text);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(text);
            }
        }
    }
}
