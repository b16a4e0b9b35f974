using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Contents;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Synergis.Tiles.Contents.Extensions;
using Lantedor.Synergis.Windows.Data.Modules.Loaders;
using Lantedor.Workspace;
using Xunit;

namespace Lantedor.Platform.Tiles.Tests
{
    public class LoaderTests
    {
        /// <summary>The workspace's builder service as the loader sees it: what is registered. (033's own service sorts
        /// its builders with a WPF collection view, which the PresentationFramework stand-in does not hold.)</summary>
        private sealed class BuilderService : ITileContentBuilderService
        {
            public readonly List<IContentBuilderExtension> Builders = new List<IContentBuilderExtension>();
            public void Register(IContentBuilderExtension builder) => Builders.Add(builder);
            public void Unregister(IContentBuilderExtension builder) => Builders.Remove(builder);
            public ITileContentGroup Build(object input) => throw new NotSupportedException();
            public ITileContentGroup Build(object input, ContentTypes contentTypes) => throw new NotSupportedException();
            public IList<ITileContent> BuildSubContents(Guid source, FieldsCollection fields) => throw new NotSupportedException();
            public IList<ITileContent> BuildSubContents(Guid source, ITileContentGroup parent, FieldsCollection fields, out ITileContent current) => throw new NotSupportedException();
            public void Prefetch(IEnumerable<Guid> entities, ContentTypes contentTypes = ContentTypes.None) => throw new NotSupportedException();
            public System.Windows.DataObject BuildDraggableObject(object input, System.Windows.DependencyObject dragSource, ContentTypes contentTypes) => throw new NotSupportedException();
            public void Initialize(IWorkspace workspace) { }
        }

        [Fact]
        public void TheLoaderFindsTheTilesContentBuilderAndRegistersItInitialized()
        {
            var workspace = new HostWorkspace(ApplicationType.SecurityDesk);
            var service = new BuilderService();
            workspace.Services.Register(service);
            workspace.Initialize();

            // As a module hands its assembly's types to a loader: the concrete ones of the loader's type. Under Mono only
            // the builders' namespace: 033's types naming WPF controls do not load against the stand-ins.
            var loader = new ContentBuildersLoader(workspace);
            Type[] types;
            try { types = typeof(DefaultContentBuilderExtension).Assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            Assert.True(loader.Load(types.Where(t => t.Namespace == typeof(DefaultContentBuilderExtension).Namespace && loader.SupportedType.IsAssignableFrom(t) && !t.IsAbstract).ToList()));

            var builder = Assert.IsType<DefaultContentBuilderExtension>(Assert.Single(service.Builders));
            Assert.Same(workspace, builder.Workspace);
            Assert.Equal(250, builder.Priority);

            Assert.True(loader.Unload());
            Assert.Empty(service.Builders);
        }
    }
}
