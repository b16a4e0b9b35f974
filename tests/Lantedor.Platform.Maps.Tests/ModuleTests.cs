using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Workspace;
using Xunit;

namespace Lantedor.Platform.Maps.Tests
{
    public class ModuleTests
    {
        // No loader of 035 takes a class of 032 (its widgets, tools and menu items are controls of its own views): the
        // host finds its module beside it and initializes it, and the module registers nothing.
        [Fact]
        public void TheHostFindsAndInitializesTheMapsModule()
        {
            var workspace = new HostWorkspace(ApplicationType.SecurityDesk);
            workspace.LoadPlugins();

            var module = Assert.Single(workspace.Modules.Items, m => m is MapsModule);
            Assert.Same(workspace, module.Workspace);
        }
    }
}
