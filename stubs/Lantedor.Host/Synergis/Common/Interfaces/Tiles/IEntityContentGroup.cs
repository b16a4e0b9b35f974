// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.IEntityContentGroup (group of contents showing one entity).
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface IEntityContentGroup
    {
        System.Guid EntityGuid { get; }

        /// <summary>Whether the entity is shown by the group (itself or one of its members).</summary>
        bool ContainsEntity(System.Guid entity);
    }
}
