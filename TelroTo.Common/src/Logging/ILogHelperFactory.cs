/*
 * Creates a logger helper for a given logger name.
 */
namespace TelroTo.Common.Logging
{
    public interface ILogHelperFactory
    {
        ILoggerHelper CreateLoggerHelper(string loggerName);
    }
}
