// Stand-in for the host platform's dashboard context (the dashboard a widget is placed on).
namespace Lantedor.Platform.Interfaces.Dashboard
{
    public interface IDashboardContext
    {
    }
}
