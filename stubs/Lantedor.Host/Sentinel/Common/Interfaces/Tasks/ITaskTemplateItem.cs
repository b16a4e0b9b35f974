// Stand-in for the host platform's saved task shown on the home page (Lantedor.Sentinel.Common.Interfaces.Tasks).
using Lantedor.Platform.Interfaces.Home;

namespace Lantedor.Sentinel.Common.Interfaces.Tasks
{
    public interface ITaskTemplateItem : IHomeItem
    {
    }
}
