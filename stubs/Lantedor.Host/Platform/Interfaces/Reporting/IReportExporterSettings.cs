// Stand-in for the host platform's Lantedor.Platform.Interfaces.Reporting.IReportExporterSettings (what a report export prints: headers, fields, footer).
using System.Collections.Generic;
using System.Data;
using Lantedor.Synergis.Common.Interfaces.Reporting;

namespace Lantedor.Platform.Interfaces.Reporting
{
    public interface IReportExporterSettings
    {
        /// <summary>The header lines (label, value) printed above the table.</summary>
        IEnumerable<KeyValuePair<string, string>> Headers { get; }

        /// <summary>The fields printed as columns, in order.</summary>
        IEnumerable<IField> Fields { get; }

        /// <summary>The footer table, or null.</summary>
        DataTable FooterData { get; }

        IEnumerable<IField> FooterFields { get; }
    }
}
