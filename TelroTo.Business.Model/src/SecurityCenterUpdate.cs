using System;
using TelroTo.Common;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// Represents a particular update for a SecurityCenter installation.
    /// </summary>
    public class SecurityCenterUpdate
    {
        /// <summary>
        /// Gets or sets the name of the update.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the version of the update.
        /// </summary>
        public string Version { get; set; }

    }
}
