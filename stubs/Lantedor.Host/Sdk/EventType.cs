// Stand-in for the SDK's EventType enumeration.
namespace Lantedor.Sdk
{
    public enum EventType
    {
        None,
    }
}
