using System;

namespace Lantedor.AccessControl.Extensions.Talrorix.Configuration
{
    /// <summary>
    /// Holds the Talrorix settings of the role (one per host, registered as a singleton); the host
    /// replaces them with <see cref="Update"/>, which tells the subscribers.
    /// </summary>
    public sealed class TalrorixConfigurationProvider : ITalrorixConfigurationProvider
    {
        private volatile TalrorixConfig m_current = new TalrorixConfig();

        public TalrorixConfig Current => m_current;

        public event EventHandler ConfigUpdated;

        public void Update(TalrorixConfig config)
        {
            m_current = config ?? throw new ArgumentNullException(nameof(config));
            ConfigUpdated?.Invoke(this, EventArgs.Empty);
        }
    }
}
