// Stand-in for the host's query of event-to-action pages.
using System.Collections.Generic;
using Lantedor.Synergis.Common.Config;

namespace Lantedor.Sentinel.Common.DataSet.Event2ActionQuery
{
    public class Event2ActionPageQuery
    {
        public IList<EventTypeData> EventTypes { get; set; } = new List<EventTypeData>();
    }
}
