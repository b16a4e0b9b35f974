// Stand-in for the host platform's severity of an entity's error or warning.
namespace Lantedor.Sentinel.Common.Config.Enumerations
{
    public enum Severity
    {
        Information,
        Info = Information,
        Warning,
        Error,
        Critical,
        Debug,
        Success,
        WARNING = Warning,
    }
}
