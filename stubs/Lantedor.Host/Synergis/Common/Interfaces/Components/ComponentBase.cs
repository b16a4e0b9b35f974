// Stand-in for the host platform's base of a workspace component (a plug-in part looked up by its component type).
using System;

namespace Lantedor.Synergis.Common.Interfaces.Components
{
    public abstract class ComponentBase
    {
        /// <summary>The component type the workspace files this component under.</summary>
        public abstract Guid Type { get; }

        /// <summary>The component's name (by default its type's).</summary>
        public virtual string Name => GetType().Name;

        /// <summary>The component's own id (by default its type's GUID).</summary>
        public virtual Guid UniqueId => GetType().GUID;
    
        /// <summary>A component holds nothing to release here.</summary>
        public virtual void Dispose()
        {
        }
    
        /// <summary>Names the component's availability (bindings read <see cref="IsAvailable"/> by this name).</summary>
        public static readonly System.Windows.DependencyProperty IsAvailableProperty = System.Windows.DependencyProperty.Register("IsAvailable", typeof(bool), typeof(ComponentBase), new System.Windows.PropertyMetadata(true));

        /// <summary>Whether the component can be used now (a component is available unless it says otherwise).</summary>
        public bool IsAvailable { get; protected set; } = true;
    
        /// <summary>The workspace the component was initialized with.</summary>
        public Lantedor.Workspace.IWorkspace Workspace { get; private set; }

        /// <summary>Gives the component its workspace.</summary>
        public virtual void Initialize(Lantedor.Workspace.IWorkspace workspace)
        {
            Workspace = workspace;
        }
    }
}
