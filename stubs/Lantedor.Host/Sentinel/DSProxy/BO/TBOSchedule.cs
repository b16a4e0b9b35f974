// Stand-in for the host platform's legacy schedule business object; an interface, as TBOEntity is.
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Sentinel.DSProxy.BO
{
    public interface TBOSchedule : TBOEntity, IBOSchedule
    {
        /// <summary>The kind of the schedule's coverage.</summary>
        CoverageType CoverageType { get; }
    }
}
