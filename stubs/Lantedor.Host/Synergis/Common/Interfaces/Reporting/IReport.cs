// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Reporting.IReport (a report of the report task).
using System;

namespace Lantedor.Synergis.Common.Interfaces.Reporting
{
    public interface IReport
    {
    }
}
