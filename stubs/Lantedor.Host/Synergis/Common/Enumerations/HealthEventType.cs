// Stand-in for the host platform's enumeration of health event types (Lantedor.Synergis.Common.Enumerations.HealthEventType); no member is named by the code here.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum HealthEventType
    {
    }
}
