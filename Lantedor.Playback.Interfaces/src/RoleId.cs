namespace Lantedor.Playback.Interfaces
{
    /// <summary>Tag type of GuidId&lt;RoleId&gt;: names the kind of id, holds no data.</summary>
    public abstract class RoleId
    {
    }
}
