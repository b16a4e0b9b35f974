// Stand-in for the SDK's QueryCompletedEventArgs: the outcome of a report query and its rows.
using System;
using System.Data;

namespace Lantedor.Sdk.Queries
{
    public class QueryCompletedEventArgs : EventArgs
    {
        public QueryCompletedEventArgs(bool success, DataTable data)
        {
            Success = success;
            Data = data;
        }

        public bool Success { get; }
        public DataTable Data { get; }
    }
}
