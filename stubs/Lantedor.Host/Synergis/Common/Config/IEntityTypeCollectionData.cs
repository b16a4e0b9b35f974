// Stand-in for the host's set of entity types as attributes and descriptors carry it.
namespace Lantedor.Synergis.Common.Config
{
    public interface IEntityTypeCollectionData : IEntityTypeCollection
    {
    }
}
