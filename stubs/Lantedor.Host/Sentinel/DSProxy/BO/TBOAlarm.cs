// Stand-in for the host platform's legacy alarm business object (Lantedor.Sentinel.DSProxy.BO.TBOAlarm).
namespace Lantedor.Sentinel.DSProxy.BO
{
    public class TBOAlarm
    {
    }
}
