/*
 * Outcome codes for a unit command. Success is the first member, so it is also the default value
 * 0.
 */
namespace Lantedor.UnitAssistant.Interface.Model
{
    public enum CommandResult
    {
        Success,

        RequestFailed,

        Unauthorized,

        Timeout,

        UnitNotFound,

        NotSecure,

        NotSupported,

        UnexpectedError
    }
}
