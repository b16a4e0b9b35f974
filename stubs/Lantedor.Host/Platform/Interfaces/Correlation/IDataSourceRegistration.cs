// Stand-in for the host's correlation data source registration.
using System;
using System.Collections.Generic;
using System.Windows.Media;
using Lantedor.Synergis.Common.Interfaces.Correlation;

namespace Lantedor.Platform.Interfaces.Correlation
{
    public interface IDataSourceRegistration
    {
        Guid DataType { get; }
        string DataTypeName { get; }
        ImageSource Icon { get; }
        bool SupportsSpatialSearch { get; }
        IEnumerable<CorrelationSupportedSearchParameter> SupportedSearchParameters { get; }
        IEnumerable<ReportColumn> ReportColumns { get; }
        /// <summary>True when records of the source arrive as events (they can trigger actions).</summary>
        bool IsEventDriven { get; }
    }
}
