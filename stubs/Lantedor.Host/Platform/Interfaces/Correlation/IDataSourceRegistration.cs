// Stand-in for the host platform's registration of a correlation data source: what it offers to the correlation engine.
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
        IList<CorrelationSupportedSearchParameter> SupportedSearchParameters { get; }
        IList<CorrelationReportColumn> ReportColumns { get; }

        ImageSource Icon { get; }

        bool SupportsSpatialSearch { get; }
        /// <summary>True when records of the source arrive as events (they can trigger actions).</summary>
        bool IsEventDriven { get; }

        /// <summary>Whether the data source is turned on.</summary>
        bool IsEnabled { get; }
    }
}
