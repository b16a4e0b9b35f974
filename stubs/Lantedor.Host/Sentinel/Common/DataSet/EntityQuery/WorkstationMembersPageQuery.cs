// Stand-in for the host platform's page query of the members of one workstation.
using System;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class WorkstationMembersPageQuery : EntityPageQuery
    {
        /// <summary>The workstation whose members are asked for.</summary>
        public Guid Workstation { get; set; }
    }
}
