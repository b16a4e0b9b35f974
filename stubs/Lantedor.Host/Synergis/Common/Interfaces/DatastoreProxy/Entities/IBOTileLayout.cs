// Stand-in for the host platform's tile layout entity (a saved arrangement of tiles).
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOTileLayout : IBOEntity
    {
        /// <summary>Whether a shared layout may be changed by users other than its owner.</summary>
        bool SharedOverride { get; }

        /// <summary>The entities the layout's tiles show.</summary>
        System.Collections.Generic.IList<System.Guid> Entities { get; }
    }
}
