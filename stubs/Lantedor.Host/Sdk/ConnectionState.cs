// Stand-in for the SDK's ConnectionState.
namespace Lantedor.Sdk
{
    public enum ConnectionState
    {
        Disconnected,
        Connected,
    }
}
