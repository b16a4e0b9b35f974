// Stand-in for the host platform's page query of the workstations at the root of the system.
namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class WorkstationRootEntitiesPageQuery : RootEntitiesPageQuery
    {
        /// <summary>Whether only the workstations shown in the browser are asked for.</summary>
        public bool QueryIsVisible { get; set; }
    }
}
