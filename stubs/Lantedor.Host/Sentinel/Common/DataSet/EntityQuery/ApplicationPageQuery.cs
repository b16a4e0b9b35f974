// Stand-in for the host platform's query of the running applications of some types.
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class ApplicationPageQuery : EntityPageQuery
    {
        public ApplicationPageQuery(IEnumerable<ApplicationType> applicationTypes)
        {
            ApplicationTypes = new List<ApplicationType>(applicationTypes);
        }

        public List<ApplicationType> ApplicationTypes { get; }

        /// <summary>The same flags as the entity query's (one value, however the query is seen).</summary>
        public new ValidFlags ValidFlag { get => base.ValidFlag; set => base.ValidFlag = value; }

        /// <summary>The application types asked for (the same list as ApplicationTypes).</summary>
        public List<ApplicationType> AppTypes => ApplicationTypes;
    }
}
