namespace Lantedor.Media.Common
{
    /// <summary>
    /// Interface for classes that are part of a gop.
    /// </summary>
    public interface IGopMember
    {
        /// <summary>
        /// Gets the gop membership of this instance.
        /// </summary>
        GopMembership GopMembership { get; }
    }
}
