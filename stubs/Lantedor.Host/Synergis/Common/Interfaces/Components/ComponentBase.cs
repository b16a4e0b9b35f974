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
    }
}
