namespace APIBridge.Metro.Models
{
    /// <summary>Level of a log panel message.</summary>
    public enum LogLevel
    {
        Debug,
        Info,
        Success,
        Warning,
        Error,
    }
}
