// Stand-in for the host platform's schedule business object.
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOSchedule : IBOEntity
    {
        ScheduleType ScheduleType { get; }

        /// <summary>The schedule's coverage as XML (CoverageSerializer's form).</summary>
        string XmlData { get; }
    }
}
