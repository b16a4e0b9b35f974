// Stand-in for the host platform's content attached to an alarm when it is triggered (Lantedor.Synergis.Common.Interfaces.DatastoreProxy.DynamicContent).
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public class DynamicContent
    {
    }
}
