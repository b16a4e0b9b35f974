using System;
using System.Collections.Generic;
using Lantedor.Platform.Interfaces.Maps;

namespace Lantedor.Platform.Maps.Logic
{
    /// <summary>
    /// Base implementation of a product map object provider
    /// </summary>
    public abstract partial class MapObjectProviderBase : IMapObjectProvider, Lantedor.Workspace.IWorkspaceExtension, IDisposable
    {
        /// <summary>
        /// Empty List singleton.
        /// </summary>
        protected static readonly IList<IMapObject> EmptyList = new List<IMapObject>();
    }
}
