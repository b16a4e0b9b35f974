// Stand-in for the host platform's map item that lists links to other maps (Lantedor.Platform.Interfaces.Maps.ILinksItem).
namespace Lantedor.Platform.Interfaces.Maps
{
    public interface ILinksItem : IMapObjectView
    {
        /// <summary>Whether the item's list of links is shown.</summary>
        bool IsLinksBoxOpen { get; }
    }
}
