using TelroTo.Common;

namespace TelroTo.Modules.Core.Services
{
    /// <summary>
    /// The update service application itself.
    /// </summary>
    public interface IApplicationService
    {
        /// <summary>The role of this update service: Master (main), Slave (enrolled with a main one) or Standalone.</summary>
        GusType GetGusType();
    }
}
