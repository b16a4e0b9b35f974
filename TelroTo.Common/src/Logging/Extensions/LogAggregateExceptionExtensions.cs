/*
 * Logs each direct inner exception of an AggregateException as a separate error entry with one
 * fixed resource message; a nested aggregate is logged as a single entry and is not flattened.
 */
using System;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;

namespace TelroTo.Common.Logging.Extensions
{
    public static class LogAggregateExceptionExtensions
    {
        public static void LogInnerExceptions(this AggregateException aggregateException, ILoggerHelper logger)
        {
            foreach (var innerException in aggregateException.InnerExceptions)
            {
                logger.TraceError(innerException, CommonResources.STE_LOG_ERROR_UNHANDLED);
            }
        }
    }
}
