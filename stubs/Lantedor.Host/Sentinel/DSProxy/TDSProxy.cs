// Stand-in for the host platform's legacy datastore proxy (Lantedor.Sentinel.DSProxy.TDSProxy).
namespace Lantedor.Sentinel.DSProxy
{
    public class TDSProxy
    {
    }
}
