// Stand-in for the host platform's password strength scale.
using System;

namespace Lantedor.Security.PasswordStrengthEstimation
{
    public enum PasswordStrength
    {
        Unknown = 0,
        VeryWeak,
        Weak,
        Medium,
        Strong,
        VeryStrong,
        NotApplicableNone,
        Undefined,
    }
}
