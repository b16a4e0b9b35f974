// Stand-in for the host platform's Lantedor.Epsilon.Common.Interfaces.SharedComponents.SharedComponentScope.
namespace Lantedor.Epsilon.Common.Interfaces.SharedComponents
{
    public enum SharedComponentScope
    {
        Workspace,
        View
    }
}
