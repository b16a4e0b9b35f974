using System;

namespace TelroTo.Business.Exceptions
{
    /// <summary>
    /// An enumeration of password policies.
    /// </summary>
    [Flags]
    public enum PasswordPolicies
    {
        /// <summary>
        /// Everything is OK.
        /// </summary>
        None = 0x0,
        /// <summary>
        /// The password is the same.
        /// </summary>
        DifferentPassword = 0x2,
        /// <summary>
        /// The password contains invalid characters.
        /// </summary>
        ValidCharactersOnly = 0x4,
        /// <summary>
        /// The password is lower than the minimum length.
        /// </summary>
        PasswordMinimumLength = 0x8
    }
}
