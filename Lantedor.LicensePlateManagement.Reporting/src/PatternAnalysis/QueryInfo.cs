using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using System.Collections.Generic;

namespace Lantedor.Synergis.Reporting.AutoVu.PatternAnalysis
{
    /// <summary>
    /// Holds the state and the received tables of one region query.
    /// </summary>
    internal class QueryInfo<T>
    {
        /// <summary>
        /// Null until the completion event for this query arrives.
        /// </summary>
        public ReportQueryCompletedEventArgs Arguments;

        public bool Completed;

        public readonly List<T> Tables = new List<T>();
    }
}
