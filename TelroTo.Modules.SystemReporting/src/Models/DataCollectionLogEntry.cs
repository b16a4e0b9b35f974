/*
 * Immutable record of one data collection step: the source file, its result and a hash value. It
 * is stamped with the given time or, when none is passed, the current UTC time at construction.
 */
using System;

namespace TelroTo.Modules.SystemReporting.Models
{
    public class DataCollectionLogEntry
    {
        public DateTime TimeStamp { get; }
        public Uri SourceFilePath { get; }
        public OperationResult OperationResult { get; }
        public string HashValue { get; }

        public DataCollectionLogEntry(Uri sourceFilePath, OperationResult operationResult, string hashValue, DateTime? timeStamp = null)
        {
            TimeStamp = timeStamp ?? DateTime.UtcNow;
            SourceFilePath = sourceFilePath;
            OperationResult = operationResult;
            HashValue = hashValue;
        }
    }
}
