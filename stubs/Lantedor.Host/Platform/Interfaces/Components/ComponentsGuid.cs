// Stand-in for the host platform's ids of the optional components that count as features. The product's ids are
// not in this tree and none is made up: the list is empty.
namespace Lantedor.Platform.Interfaces.Components
{
    public static class ComponentsGuid
    {
    }
}
