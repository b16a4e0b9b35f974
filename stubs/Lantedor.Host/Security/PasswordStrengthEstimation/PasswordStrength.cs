// Stand-in for the host platform's password strength estimation: the measured strength of a password.
namespace Lantedor.Security.PasswordStrengthEstimation
{
    public enum PasswordStrength
    {
        Strong,
    }
}
