// Stand-in for the host platform's mapping of a zone to the unit message that reports it.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IZoneLinkingMapping
    {
        Guid ZoneGuid { get; }
        string MessageId { get; }
    }
}
