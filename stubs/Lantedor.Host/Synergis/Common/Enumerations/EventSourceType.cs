// Stand-in for the host platform's kind of health event source (the role, server or application raising health events).
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum EventSourceType
    {
        SecurityCenter,
    }
}
