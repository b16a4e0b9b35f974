using System;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    /// <summary>
    /// Interface describing an access point group video tile
    /// </summary>
    public interface IAccessPointGroupVideoContent : IVideoContent, IEntityContent
    {
        /// <summary>
        /// Gets the footage of the all camera of the access point group
        /// </summary>
        Guid AccessPointGroup { get; }
    }
}
