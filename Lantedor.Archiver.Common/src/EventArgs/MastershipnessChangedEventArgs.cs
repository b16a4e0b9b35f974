/*
 * Event arguments that carry a sequence of agent ids, copied into a list when constructed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Archiver.Common.EventArgs
{
    public class MastershipnessChangedEventArgs : System.EventArgs
    {
        public IEnumerable<Guid> AgentIds { get; set; }

        public MastershipnessChangedEventArgs(IEnumerable<Guid> agentIds)
        {
            // ToList takes a snapshot now, so later changes to the caller's sequence are not seen;
            // a null argument throws.
            AgentIds = agentIds.ToList();
        }
    }
}
