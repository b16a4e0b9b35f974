// Stand-in for the host platform's Lantedor.Synergis.Reporting.ReportCommandExecutedEventArgs (a report command run on the selected rows).
using System;
using System.Collections.Generic;
using System.Data;

namespace Lantedor.Synergis.Reporting
{
    public class ReportCommandExecutedEventArgs : EventArgs
    {
        public ReportCommandExecutedEventArgs(IList<DataRow> selectedRows)
        {
            SelectedRows = selectedRows ?? new List<DataRow>();
        }

        public IList<DataRow> SelectedRows { get; }
    }
}
