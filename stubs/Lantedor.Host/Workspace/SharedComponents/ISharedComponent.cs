// Stand-in for the host workspace's Lantedor.Workspace.SharedComponents.ISharedComponent (a component shared by a workspace or a view).
using System;

namespace Lantedor.Workspace.SharedComponents
{
    public interface ISharedComponent : IDisposable
    {
        /// <summary>The component's name.</summary>
        string Name { get; }
    
        /// <summary>The kind of component (one of the SharedComponents ids).</summary>
        Guid Type { get; }

        bool IsAvailable { get; }

        /// <summary>Whether the component is shown in a view at the moment.</summary>
        bool IsInUse { get; }

        /// <summary>Raised when <see cref="IsInUse"/> changes.</summary>
        event EventHandler IsInUseChanged;
    }
}
