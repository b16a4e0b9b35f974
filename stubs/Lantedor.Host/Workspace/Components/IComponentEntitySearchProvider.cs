// Stand-in for the host platform's entity search provider registered as a workspace component.
using System;

namespace Lantedor.Workspace.Components
{
    public interface IComponentEntitySearchProvider
    {
        Guid UniqueId { get; }
    }
}
