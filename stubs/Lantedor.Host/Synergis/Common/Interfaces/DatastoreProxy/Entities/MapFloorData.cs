// Stand-in for the host platform's place of a map among the floors of an area.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public class MapFloorData
    {
        /// <summary>The short name shown for the floor.</summary>
        public string Abbreviation { get; set; }

        /// <summary>The position of the floor among the floors of the area.</summary>
        public int OrderPosition { get; set; }
    }
}
