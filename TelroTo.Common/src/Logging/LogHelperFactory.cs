/*
 * Creates a new, separate LoggerHelper under the given name on every call.
 */
namespace TelroTo.Common.Logging
{
    public class LogHelperFactory : ILogHelperFactory
    {
        public ILoggerHelper CreateLoggerHelper(string loggerName)
        {
            return new LoggerHelper(loggerName);
        }
    }
}
