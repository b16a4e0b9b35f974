/*
 * Checks how MovedTasksHelper reads boolean flags from the AdvancedSettings XML held in the system
 * configuration.
 */
using Lantedor.Platform.Windows.Data.Tasks;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Moq;
using Xunit;

namespace Lantedor.Platform.Windows.Data.Tests
{
    public class MovedTasksTests
    {
        [Fact]
        public void SavedFlagIsReadIgnoringCaseAndMissingOrNonBooleanFlagsAreNull()
        {
            // DefaultValue.Mock makes EntityManager and SystemConfiguration return nested mocks,
            // so Mock.Get can reach the configuration to set it up.
            var proxy = new Mock<IDatastoreProxy> { DefaultValue = DefaultValue.Mock };
            Mock.Get(proxy.Object.EntityManager.SystemConfiguration)
                .Setup(c => c.GetSystemConfigElement(SystemConfigurationType.AdvancedSettings))
                .Returns("<AdvancedSettings><Setting Name=\"MovedPage.Alarms\" Value=\"True\" /><Setting Name=\"Other\" Value=\"yes\" /></AdvancedSettings>");

            var settings = MovedTasksHelper.GetOrCreateAdvancedSettings(proxy.Object);

            // The name matches despite its different case and "True" reads as true; "yes" is not
            // boolean and gives null, as does an absent name.
            Assert.True(MovedTasksHelper.GetFlagValue(settings, "movedpage.alarms"));
            Assert.Null(MovedTasksHelper.GetFlagValue(settings, "Other"));
            Assert.Null(MovedTasksHelper.GetFlagValue(settings, "Missing"));
        }
    }
}
