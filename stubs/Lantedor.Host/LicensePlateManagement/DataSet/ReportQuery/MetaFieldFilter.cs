// Stand-in for the host platform's report query filter on one key of a hit's metadata (e.g. an accept reason) and the values chosen under it.
using System.Collections.Generic;

namespace Lantedor.LicensePlateManagement.DataSet.ReportQuery
{
    public class MetaFieldFilter
    {
        public string KeyName { get; set; }

        public List<string> Values { get; set; } = new List<string>();
    }
}
