using Lantedor.Synergis.Configuration.Settings.Sections;
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Lantedor.Platform.Windows.Controls.RemoteBrowser.IO
{
    /// <summary>
    /// Provides extension methods for <see cref="SecureString"/>.
    /// </summary>
    public static class SecureStringExtensions
    {
        /// <summary>
        /// Converts a secure password to an <see cref="EncryptedPassword"/>.
        /// </summary>
        /// <param name="securePassword">The secure password to convert</param>
        /// <returns>Returns an EncryptedPassword instance corresponding to the passed in securePassword argument</returns>
        public static EncryptedPassword ConvertToEncryptedPassword(this SecureString securePassword)
        {
            // A null password maps to a null result rather than an exception.
            if (securePassword == null)
                return null;
            return EncryptedPassword.Create(securePassword);
        }

        /// <summary>
        /// Copies the unsecure version of a secure string to an unsecure string using the specified copy operation once decrypted.
        /// </summary>
        /// <param name="secureString">The secure string to copy.</param>
        /// <param name="assignStringAction">The action used to assign/copy the unsecure string.</param>
        public static void AssignUnsecureString(this SecureString secureString, Action<string> assignStringAction)
        {
            if (assignStringAction == null)
                throw new ArgumentNullException(nameof(assignStringAction), "The action used to assign the unsecure string has not been specified.");
            // A null secure string means the action is never called.
            if (secureString == null)
                return;

            IntPtr pointer = IntPtr.Zero;
            try
            {
                pointer = Marshal.SecureStringToGlobalAllocUnicode(secureString);
                // The managed string handed to the action cannot be wiped afterwards and lives
                // until collected.
                assignStringAction(Marshal.PtrToStringUni(pointer));
            }
            finally
            {
                // Runs even if the action throws, so the decrypted copy in unmanaged memory is
                // always zeroed and freed.
                Marshal.ZeroFreeGlobalAllocUnicode(pointer);
            }
        }

        /// <summary>
        /// Compares 2 <see cref="SecureString"/> of the same type
        /// </summary>
        /// <param name="secureString1">First <see cref="SecureString"/></param>
        /// <param name="secureString2">Second <see cref="SecureString"/></param>
        /// <returns>Returns true if <see cref="SecureString"/> are equal</returns>
        public static bool IsEqualTo(this SecureString secureString1, SecureString secureString2)
        {
            // Two nulls also count as equal here.
            if (ReferenceEquals(secureString1, secureString2))
            {
                return true;
            }

            // Exactly one null means unequal, and this check must come before conversion, which
            // cannot take a null.
            if ((secureString1 == null && secureString2 != null) || (secureString1 != null && secureString2 == null))
            {
                return false;
            }

            IntPtr bstr1 = IntPtr.Zero;
            IntPtr bstr2 = IntPtr.Zero;

            try
            {
                bstr1 = Marshal.SecureStringToBSTR(secureString1);
                bstr2 = Marshal.SecureStringToBSTR(secureString2);

                // The BSTR length prefix sits four bytes before the pointer and counts bytes, not
                // characters, so "abc" gives 6.
                int length1 = Marshal.ReadInt32(bstr1, -4);
                int length2 = Marshal.ReadInt32(bstr2, -4);

                if (length1 == length2)
                {
                    // Comparing byte by byte up to that byte count covers every UTF-16 code unit;
                    // the first difference returns early.
                    for (int i = 0; i < length1; ++i)
                    {
                        byte b1 = Marshal.ReadByte(bstr1, i);
                        byte b2 = Marshal.ReadByte(bstr2, i);

                        if (b1 != b2)
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    return false;
                }

                return true;
            }
            finally
            {
                // Pointers still zero were never allocated, for example when the first conversion
                // threw.
                if (bstr2 != IntPtr.Zero)
                {
                    Marshal.ZeroFreeBSTR(bstr2);
                }
                if (bstr1 != IntPtr.Zero)
                {
                    Marshal.ZeroFreeBSTR(bstr1);
                }
            }
        }

    }
}
