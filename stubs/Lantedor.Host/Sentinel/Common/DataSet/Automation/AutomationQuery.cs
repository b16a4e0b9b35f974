// Stand-in for the host platform's query for the automations (rules) started by some source entities.
using System;
using System.Collections.Generic;

namespace Lantedor.Sentinel.Common.DataSet.Automation
{
    public class AutomationQuery
    {
        public List<Guid> SourceEntities { get; } = new List<Guid>();
    }
}
