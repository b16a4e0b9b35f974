// Stand-in for the host platform's item shown on a map by a mapping engine (Lantedor.Synergis.Common.Interfaces.Mapping.IMapObject).
namespace Lantedor.Synergis.Common.Interfaces.Mapping
{
    public interface IMapObject
    {
        /// <summary>True for the item of an event, false for the item of an entity.</summary>
        bool IsEvent { get; }
    }
}
