// Stand-in for the host platform's Lantedor.Synergis.Common.Config.IEntityTypeCollectionData (a list of entity types carried by attributes and descriptors).

namespace Lantedor.Synergis.Common.Config
{
    public interface IEntityTypeCollectionData : IEntityTypeCollection
    {
    }
}
