using System;

namespace Lantedor.Archiver.Common.EventArgs
{
    /// <summary>
    /// Groups all the information for the DriverPackVersionUpdated callback.
    /// </summary>
    public class DriverPackVersionUpdatedEventArgs : System.EventArgs
    {
        /// <summary>
        /// The agent's id that triggered the callback.
        /// </summary>
        /// <value>The agent id.</value>
        public Guid AgentId { get; private set; }

        /// <summary>
        /// The new version number as reported by the agent.
        /// </summary>
        /// <value>The version number.</value>
        public Version Version { get; private set; }

        /// <summary>
        /// Instanciates an object for driver pack version updated event args.
        /// </summary>
        /// <param name="agentId">The agent id.</param>
        /// <param name="version">The version number.</param>
        public DriverPackVersionUpdatedEventArgs (Guid agentId, Version version)
        {
            // Both values are set only here; the private setters keep the pair fixed after
            // construction.
            AgentId = agentId;
            Version = version;
        }
    }
}
