/*
 * Derives the running mode from two parameter sets: a master is MainStandalone, a non-master whose
 * enrollment state is Enrolled is SlaveWithMain, and every other state, such as Enrolling, gives
 * SlaveStandalone. Both values are read on each call and are not cached here.
 */
using TelroTo.Business.Model;
using TelroTo.Common;

namespace TelroTo.Business.Helpers
{
    public class GusTypeManager : IGusTypeManager
    {
        private readonly IUpdaterServiceParameters _updaterServiceParameters;
        private readonly IMasterGusParameters _masterGusParameters;

        public GusTypeManager(IUpdaterServiceParameters updaterServiceParameters, IMasterGusParameters masterGusParameters)
        {
            _updaterServiceParameters = updaterServiceParameters;
            _masterGusParameters = masterGusParameters;
        }

        public GusType GetGusType()
        {
            if (_masterGusParameters.IsMaster)
            {
                return GusType.MainStandalone;
            }

            if (!_masterGusParameters.IsMaster && _updaterServiceParameters.EnrollmentState == SlaveEnrollmentState.Enrolled)
            {
                return GusType.SlaveWithMain;
            }

            return GusType.SlaveStandalone;
        }
    }
}
