// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Entities.INamedItem: an item shown and searched by its name.
namespace Lantedor.Synergis.Common.Interfaces.Entities
{
    public interface INamedItem
    {
        string Name { get; }
    }
}
