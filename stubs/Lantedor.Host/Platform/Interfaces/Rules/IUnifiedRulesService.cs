// Stand-in for the host workspace's unified rules service.
using Lantedor.Workspace.Services;

namespace Lantedor.Platform.Interfaces.Rules
{
    public interface IUnifiedRulesService : IService
    {
        /// <summary>Whether the classic actions stay shown beside unified rules.</summary>
        bool ShowActions { get; }
    }
}
