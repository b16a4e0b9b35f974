using System.Linq;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Tiles;
using Lantedor.Synergis.Tiles.Contents;
using Lantedor.Synergis.Tiles.Contents.Extensions;
using Lantedor.Workspace;
using Xunit;

namespace Lantedor.Platform.Tiles.Tests
{
    public class LoaderTests
    {
        [Fact]
        public void TheHostHandsOutTheTilesBuilderServiceAndTheModuleRegistersTheContentBuilders()
        {
            // The host's start in an interactive client: 033's general service and module are found beside it.
            var workspace = new HostWorkspace(ApplicationType.InteractiveClient);
            workspace.LoadPlugins();

            Assert.Contains(workspace.Modules.Items, m => m is TilesModule);
            var service = Assert.IsType<TileContentBuilderService>(workspace.Services.Get<ITileContentBuilderService>());
            // The service's own default builder, and the one the module's content builders loader adds.
            var builders = service.Extensions.OfType<DefaultContentBuilderExtension>().ToList();
            Assert.Equal(2, builders.Count);
            Assert.All(builders, b => Assert.Same(workspace, b.Workspace));
        }
    }
}
