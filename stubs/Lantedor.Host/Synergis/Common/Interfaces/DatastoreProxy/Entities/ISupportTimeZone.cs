// Stand-in for the host platform's contract of an entity that lives in a time zone (a unit).
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface ISupportTimeZone
    {
        TimeZoneInfo TimeZone { get; }
    }
}
