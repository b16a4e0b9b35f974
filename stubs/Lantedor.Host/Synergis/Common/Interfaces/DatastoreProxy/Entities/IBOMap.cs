// Stand-in for the host platform's map business object.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOMap : IBOEntity
    {
        /// <summary>The areas the map is a floor of, with its place among their floors.</summary>
        System.Collections.Generic.Dictionary<System.Guid, MapFloorData> FloorInfo { get; }
    }
}
