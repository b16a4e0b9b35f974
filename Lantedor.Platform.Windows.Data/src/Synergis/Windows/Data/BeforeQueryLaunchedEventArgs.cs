using System;

// ReSharper disable once CheckNamespace
namespace Lantedor.Synergis.Windows.Data
{
    /// <summary>
    /// ReportManagerForm's EventArgs class, that provides the next Query that will be launched by the user.
    /// </summary>
    public class BeforeQueryLaunchedEventArgs : EventArgs
    {
        /// <param name="query">EntityQuery that will be launched by the user.</param>
        public BeforeQueryLaunchedEventArgs(Sentinel.Common.Interfaces.ReportQuery.IEntityQuery query)
        {
            // Query is assigned only here, so handlers see the query fixed at construction. A null
            // query is not rejected.
            Query = query;
        }

        /// <summary>
        /// EntityQuery that will be launched by the user.
        /// </summary>
        public Sentinel.Common.Interfaces.ReportQuery.IEntityQuery Query { get; private set; }
    }
}
