// Stand-in for the host platform's Lantedor.Synergis.Reporting.ReportCollectionView (the view a report grid shows over a result's rows).
using System.Data;
using System.Windows.Data;

namespace Lantedor.Synergis.Reporting
{
    public class ReportCollectionView : ListCollectionView
    {
        /// <param name="eventSync">The lock the result's rows are changed under.</param>
        /// <param name="view">The rows, in the order shown.</param>
        public ReportCollectionView(object eventSync, DataView view)
            : base(view)
        {
            EventSync = eventSync;
        }

        public object EventSync { get; }
    }
}
