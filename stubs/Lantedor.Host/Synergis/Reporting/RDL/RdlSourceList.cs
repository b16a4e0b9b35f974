// Stand-in for the host platform's Lantedor.Synergis.Reporting.RDL.RdlSourceList (the data sources of one RDL document, main source first).
using System.Collections.Generic;

namespace Lantedor.Synergis.Reporting.RDL
{
    public class RdlSourceList : List<RdlSource>
    {
    }
}
