// Stand-in for the host platform's answer to an automation query: the automations found.
using System;
using System.Collections.Generic;

namespace Lantedor.Sentinel.Common.DataSet.Automation
{
    public class AutomationQueryResult
    {
        public AutomationQueryResult(IEnumerable<Guid> results)
        {
            Results = new List<Guid>(results);
        }

        public IList<Guid> Results { get; }
    }
}
