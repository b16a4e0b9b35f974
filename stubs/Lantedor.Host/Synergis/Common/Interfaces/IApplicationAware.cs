// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.IApplicationAware (an object that knows its application type).
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces
{
    public interface IApplicationAware
    {
        ApplicationType ApplicationType { get; }
    }
}
