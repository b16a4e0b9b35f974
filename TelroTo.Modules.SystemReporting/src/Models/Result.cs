/*
 * Two-state outcome; Success is zero and so the default.
 */
namespace TelroTo.Modules.SystemReporting.Models
{
    public enum Result
    {
        Success = 0,
        Error = 1
    }
}
