using System;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    /// <summary>
    /// Represents a content composed with live videos from cameras and data over those videos
    /// of a cash register
    /// </summary>
    public interface ICashRegisterContent : ITileContentGroup, IPlaybackContent
    {
        /// <summary>
        /// Gets the cash register
        /// </summary>
        Guid CashRegister { get; }

        /// <summary>
        /// The keywords queried
        /// </summary>
        string Keywords { get; }
    }
}
