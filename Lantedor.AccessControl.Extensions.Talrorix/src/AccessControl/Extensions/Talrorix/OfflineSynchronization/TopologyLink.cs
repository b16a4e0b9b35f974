using System;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// A link between two areas through a door (which area a door side leads into), as a synchronisation sends it.
    /// </summary>
    public class TopologyLink
    {
        public TopologyLink(Guid entityGuid, string name)
        {
            EntityGuid = entityGuid;
            Name = name;
        }

        public Guid EntityGuid { get; }

        public string Name { get; }

        public override string ToString() => $"TopologyLink {Name} ({EntityGuid})";
    }
}
