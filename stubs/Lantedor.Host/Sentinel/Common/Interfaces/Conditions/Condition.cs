// Stand-in for the host platform's condition of a rule (the feature manager names it; no member is called).
namespace Lantedor.Sentinel.Common.Interfaces.Conditions
{
    public class Condition
    {
    }
}
