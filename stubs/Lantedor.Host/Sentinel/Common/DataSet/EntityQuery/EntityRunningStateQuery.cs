// Stand-in for the host platform's query of the entities in some running states (e.g. the connected applications).
using System.Collections.ObjectModel;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class EntityRunningStateQuery : EntityPageQuery
    {
        public Collection<RunningState> RunningStates { get; set; } = new Collection<RunningState>();

        /// <summary>Only applications of these types; any type when empty.</summary>
        public Collection<ApplicationType> ApplicationTypesFilter { get; set; } = new Collection<ApplicationType>();
    }
}
