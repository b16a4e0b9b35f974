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

        /// <summary>A read-only secure string holding <paramref name="text"/>.</summary>
        public static SecureString ToSecureString(this string text)
        {
            var secure = new SecureString();
            foreach (char c in text)
            {
                secure.AppendChar(c);
            }
            secure.MakeReadOnly();
            return secure;
        }

        /// <summary>The UTF-16 bytes of the secure string, zeroed when the result is disposed.</summary>
        public static ClearedBytes ToUnicodeBytes(this SecureString secureString)
        {
            return new ClearedBytes(System.Text.Encoding.Unicode.GetBytes(secureString.ToUnsecureString() ?? string.Empty));
        }

        /// <summary>Whether both secure strings hold the same characters (two nulls are equal, null and a value are not).</summary>
        public static bool IsEqualTo(this SecureString secureString, SecureString other)
        {
            if (secureString == null || other == null)
                return secureString == null && other == null;
            using (var left = secureString.ToUnicodeBytes())
            using (var right = other.ToUnicodeBytes())
            {
                if (left.Array.Length != right.Array.Length)
                    return false;
                int difference = 0;
                for (int i = 0; i < left.Array.Length; i++)
                    difference |= left.Array[i] ^ right.Array[i];
                return difference == 0;
            }
        }
    }
}
