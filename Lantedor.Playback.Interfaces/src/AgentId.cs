namespace Lantedor.Playback.Interfaces
{
    /// <summary>Tag type of GuidId&lt;AgentId&gt;: names the kind of id, holds no data.</summary>
    public abstract class AgentId
    {
    }
}
