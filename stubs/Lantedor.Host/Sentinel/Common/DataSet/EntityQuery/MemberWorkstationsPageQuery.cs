// Stand-in for the host platform's page query of the workstations a user or user group is a member of.
using System;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class MemberWorkstationsPageQuery : EntityPageQuery
    {
        /// <summary>The user or user group whose workstations are asked for.</summary>
        public Guid Member { get; set; }
    }
}
