// Stand-in for the host platform's base of the entity queries the directory runs.
namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public abstract class EntityQuery : Lantedor.Synergis.Common.Interfaces.Query.IQuery
    {
        /// <summary>The states the entities found must have on or off.</summary>
        public StateFilter State { get; } = new StateFilter();
    }
}
