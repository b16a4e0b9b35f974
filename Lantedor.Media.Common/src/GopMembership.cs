namespace Lantedor.Media.Common
{
    /// <summary>Where a frame stands in its group of pictures.</summary>
    public enum GopMembership
    {
        Unknown = 0,
        /// <summary>The key frame that starts a group.</summary>
        Start,
        /// <summary>A frame that depends on earlier frames of its group.</summary>
        Member,
        /// <summary>A frame whose group start was not received.</summary>
        Orphan,
    }
}
