// Stand-in for the host platform's action whose parameter is an entity Guid.
using System;

namespace Lantedor.Synergis.Routables.Actions
{
    public class GuidAction : RoutableAction
    {
        public Guid GuidPayload { get; set; }
    }
}
