// Stand-in for the host platform's result of a logon attempt (Lantedor.Synergis.Common.Enumerations.LogonResult).
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum LogonResult
    {
        None,
        Undefined,
        Unknown,
        Success,
        AUTH_SUCCESS,
        InvalidCredentials,
        Cancelled
    }
}
