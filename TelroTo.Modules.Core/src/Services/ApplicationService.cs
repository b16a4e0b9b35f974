using TelroTo.Business.Model;
using TelroTo.Common;

namespace TelroTo.Modules.Core.Services
{
    /// <summary>
    /// Tells the role from the service's parameters: master when the master parameters say so, slave when
    /// this service is enrolled with a master, standalone otherwise.
    /// </summary>
    public class ApplicationService : IApplicationService
    {
        private readonly IMasterGusParameters _masterGusParameters;
        private readonly IUpdaterServiceParameters _updaterServiceParameters;

        public ApplicationService(IMasterGusParameters masterGusParameters, IUpdaterServiceParameters updaterServiceParameters)
        {
            _masterGusParameters = masterGusParameters;
            _updaterServiceParameters = updaterServiceParameters;
        }

        public GusType GetGusType()
        {
            if (_masterGusParameters.IsMaster)
            {
                return GusType.Master;
            }

            return _updaterServiceParameters.EnrollmentState == SlaveEnrollmentState.Approved ? GusType.Slave : GusType.Standalone;
        }
    }
}
