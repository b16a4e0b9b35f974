// Stand-in for the host platform's action sent to Security Desk users (display entities in their tiles).
using System;

namespace Lantedor.Synergis.Routables.Actions
{
    public class SecurityDeskAction : RoutableAction
    {
        /// <summary>The time to play the entities back from; null shows them live.</summary>
        public DateTime? PlaybackTime { get; set; }
    }
}
