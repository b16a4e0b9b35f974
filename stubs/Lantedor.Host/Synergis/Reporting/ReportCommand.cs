// Stand-in for the host platform's Lantedor.Synergis.Reporting.ReportCommand (a command a report offers on its selected rows).
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Media;

namespace Lantedor.Synergis.Reporting
{
    public class ReportCommand
    {
        public ReportCommand(ReportBase report, ImageSource icon, string toolTip)
        {
            Guard.ArgumentNotNull(report, nameof(report));
            Report = report;
            Icon = icon;
            ToolTip = toolTip;
        }

        public ReportBase Report { get; }

        public ImageSource Icon { get; }

        public string ToolTip { get; }

        public event EventHandler<ReportCommandCanExecuteEventArgs> EvaluateCanExecute;

        public event EventHandler<ReportCommandExecutedEventArgs> Executed;

        /// <summary>Whether the command applies to the rows (false when no handler says so).</summary>
        public bool CanExecute(IList<DataRow> selectedRows)
        {
            var args = new ReportCommandCanExecuteEventArgs(selectedRows);
            EvaluateCanExecute?.Invoke(this, args);
            return args.CanExecute;
        }

        public void Execute(IList<DataRow> selectedRows)
        {
            if (CanExecute(selectedRows))
            {
                Executed?.Invoke(this, new ReportCommandExecutedEventArgs(selectedRows));
            }
        }
    }
}
