// Stand-in for the host platform's Lantedor.Synergis.Reporting.ReportFilterBase (the filters of a report, as set in its filter pane).
namespace Lantedor.Synergis.Reporting
{
    public abstract class ReportFilterBase
    {
        /// <summary>Sets the filter from a drill-down value; true when the filter took it.</summary>
        public virtual bool SetDefaultFilter(object value) => false;

        /// <summary>The report the filter belongs to (set when the report makes its filter).</summary>
        public ReportBase Report { get; internal set; }

        /// <summary>Raised by the filter pane when the value of one of the report's filters changes.</summary>
        public event System.EventHandler FilterValueChanged;
    }
}
