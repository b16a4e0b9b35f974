// Stand-in for the host platform's extension of a monitor data context.
namespace Lantedor.Epsilon.Common.Interfaces.Monitors
{
    public interface IMonitorContextExtension
    {
    }
}
