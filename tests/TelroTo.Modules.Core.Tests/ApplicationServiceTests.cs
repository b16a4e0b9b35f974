/*
 * Checks that ApplicationService derives the update service's role from two settings: IsMaster
 * true gives Master; otherwise an Approved enrollment gives Slave and a Pending one gives
 * Standalone.
 */
using TelroTo.Business.Model;
using TelroTo.Common;
using TelroTo.Modules.Core.Services;
using Xunit;

namespace TelroTo.Modules.Core.Tests
{
    public class ApplicationServiceTests
    {
        [Theory]
        [InlineData(true, SlaveEnrollmentState.None, GusType.Master)]
        [InlineData(false, SlaveEnrollmentState.Approved, GusType.Slave)]
        [InlineData(false, SlaveEnrollmentState.Pending, GusType.Standalone)]
        public void The_role_comes_from_the_master_and_enrollment_parameters(bool isMaster, SlaveEnrollmentState enrollment, GusType expected)
        {
            // Each case varies only IsMaster and EnrollmentState.
            var service = new ApplicationService(new MasterGusParameters(null) { IsMaster = isMaster },
                new UpdaterServiceParameters(null, null) { EnrollmentState = enrollment });

            Assert.Equal(expected, service.GetGusType());
        }
    }
}
