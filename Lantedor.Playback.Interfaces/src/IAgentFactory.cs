/*
 * Creates playback agents from an AgentConfiguration, unsubscribes them or destroys one by server
 * ID, raises OnAgentLost, and is disposable.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Playback.Interfaces
{
    public interface IAgentFactory : IDisposable
    {
        Task<IPlaybackAgent> CreateAgent(AgentConfiguration configuration, CancellationToken ct);

        void UnsubscribeAgent(IPlaybackAgent agent);

        Task DestroyAgent(GuidId<ServerId> serverId, CancellationToken ct = default);

        event EventHandler OnAgentLost;
    }
}
