// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Reporting.IReport (a report of the report task).
using System;

namespace Lantedor.Synergis.Common.Interfaces.Reporting
{
    public interface IReport
    {
        /// <summary>The report's fields (its columns).</summary>
        IFieldCollection Fields { get; }
    }
}
