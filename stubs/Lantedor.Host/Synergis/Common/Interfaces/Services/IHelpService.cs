// Stand-in for the host workspace's help service (opens the help of an application at a topic).
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public interface IHelpService
    {
        void ShowHelp(ApplicationType applicationType, string topic);
    }
}
