// Stand-in for the host platform's legacy alarm business object (Lantedor.Sentinel.DSProxy.BO.TBOAlarm).
namespace Lantedor.Sentinel.DSProxy.BO
{
    public interface TBOAlarm : Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOAlarm
    {
    }
}
