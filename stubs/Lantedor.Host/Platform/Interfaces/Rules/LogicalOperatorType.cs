// Stand-in for the host's rule logical operator enumeration.
namespace Lantedor.Platform.Interfaces.Rules
{
    public enum LogicalOperatorType
    {
        AND,
        OR,
    }
}
