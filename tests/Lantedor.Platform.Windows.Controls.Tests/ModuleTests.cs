/*
 * Starts a host workspace as the configuration tool and loads its plug-ins. It then checks that
 * the controls module was loaded and that its registrations reached the shared services: browser
 * item types for areas and system configuration, and the base action configuration control.
 */
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Workspace;
using Lantedor.Workspace.Services;
using Xunit;

namespace Lantedor.Platform.Windows.Controls.Tests
{
    public class ModuleTests
    {
        [Fact]
        public void TheHostLoadsTheControlsModuleWhichRegistersTheEntityBrowserItemsAndActionConfigurationControl()
        {
            // The host's start: it registers its own services, and 034's module is found beside it.
            var workspace = new HostWorkspace(ApplicationType.ConfigTool);
            // The services are filled while plug-ins load, so the lookups below must follow this
            // call.
            workspace.LoadPlugins();

            Assert.Contains(workspace.Modules.Items, m => m is ControlsModule);
            var browser = workspace.Services.Get<EntityBrowserService>();
            Assert.Contains(typeof(AreaBrowserItem), browser.GetItems(EntityType.Area));
            Assert.Contains(typeof(SystemConfigurationBrowserItem), browser.GetItems(EntityType.SystemConfiguration));
            Assert.Contains(typeof(ActionConfigCtlBase), workspace.Services.Get<ActionService>().ActionConfigCtls);
        }
    }
}
