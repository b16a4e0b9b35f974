using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Workspace;
using Lantedor.Workspace.Services;
using Xunit;

namespace Lantedor.Platform.Windows.Controls.Tests
{
    public class ModuleTests
    {
        [Fact]
        public void TheHostLoadsTheControlsModuleWhichRegistersTheEntityBrowserItems()
        {
            // The host's start, with its entity browser service: 034's module is found beside it.
            var workspace = new HostWorkspace(ApplicationType.ConfigTool);
            var browser = new EntityBrowserService();
            workspace.Services.Register(browser);
            workspace.LoadPlugins();

            Assert.Contains(workspace.Modules.Items, m => m is ControlsModule);
            Assert.Contains(typeof(AreaBrowserItem), browser.GetItems(EntityType.Area));
        }
    }
}
