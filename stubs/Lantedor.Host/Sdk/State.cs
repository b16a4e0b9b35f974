// Stand-in for the SDK's running state of an entity.
namespace Lantedor.Sdk
{
    public enum State
    {
        Running,
        NotRunning,
        Warning,
    }
}
