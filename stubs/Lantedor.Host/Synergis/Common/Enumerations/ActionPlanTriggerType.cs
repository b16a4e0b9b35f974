// Stand-in for the host platform's enumerations: what starts an action plan.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum ActionPlanTriggerType
    {
    }
}
