// Stand-in for the host's configuration page event arguments (IConfigurationPage events).
namespace Lantedor.Synergis.Common.Interfaces.Pages
{
    using System;

    /// <summary>
    /// Asks the panes of a configuration page to load the configuration of an entity.
    /// </summary>
    public class LoadConfigurationEventArgs : EventArgs
    {
        public LoadConfigurationEventArgs(Guid entity)
        {
            Entity = entity;
        }

        /// <summary>Gets the entity whose configuration is loaded.</summary>
        public Guid Entity { get; }
    }
}
