// Stand-in for the host workspace's Lantedor.Workspace.Interfaces.Modules.ILoader: one loader of a module's extension types.
using System;
using System.Collections.Generic;

namespace Lantedor.Workspace.Interfaces.Modules
{
    public interface ILoader
    {
        /// <summary>Order of loading (ascending) and unloading (descending).</summary>
        int Priority { get; }

        /// <summary>The extension interface or base class whose implementations this loader handles.</summary>
        Type SupportedType { get; }

        bool Load(IList<Type> typesToLoad);

        bool Unload();

        bool Unload(IList<Type> typesToUnload);
    }
}
