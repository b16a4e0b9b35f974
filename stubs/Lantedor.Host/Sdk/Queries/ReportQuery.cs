// Stand-in for the SDK's ReportQuery base: Query runs it; BeginQuery raises QueryCompleted with the
// result (this stand-in completes before BeginQuery returns). A query of a logged-off engine fails.
using System;
using System.Data;

namespace Lantedor.Sdk.Queries
{
    public abstract class ReportQuery
    {
        protected ReportQuery(Engine engine) => Engine = engine;

        protected Engine Engine { get; }

        public event EventHandler<QueryCompletedEventArgs> QueryCompleted;

        public QueryCompletedEventArgs Query() =>
            Engine.LoginManager.IsConnected ? new QueryCompletedEventArgs(true, Run()) : new QueryCompletedEventArgs(false, null);

        public void BeginQuery() => QueryCompleted?.Invoke(this, Query());

        protected abstract DataTable Run();
    }
}
