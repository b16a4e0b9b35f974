/*
 * Turns configuration updates into synchronization requests. The constructor subscribes to the
 * provider's ConfigUpdated event, and each update calls the supplied callback with the handler's
 * name and the TalrorixSettings operation type. Dispose removes the subscription, so the provider
 * stops calling into this object.
 */
namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using System;
    using Lantedor.AccessControl.Extensions.Talrorix.Configuration;
    using Lantedor.Diagnostics.Logging;
    using Lantedor.Synergis.Common.Enumerations;

    internal class SyncOnConfigurationChange : IDisposable
    {
        private Action<string, OfflineSynchronizationOperationType> m_requestSync;
        private ITalrorixConfigurationProvider m_talrorixConfigurationProvider;

        public SyncOnConfigurationChange(Action<string, OfflineSynchronizationOperationType> requestSync, ITalrorixConfigurationProvider configurationProvider)
        {
            m_talrorixConfigurationProvider = configurationProvider;
            m_talrorixConfigurationProvider.ConfigUpdated += TalrorixConfigurationProviderOnConfigUpdated;
            m_requestSync = requestSync;
        }

        public void Dispose()
        {
            m_talrorixConfigurationProvider.ConfigUpdated -= TalrorixConfigurationProviderOnConfigUpdated;
        }

        private void TalrorixConfigurationProviderOnConfigUpdated(object sender, EventArgs e)
        {
            // nameof produces the handler's own name as a string, so every request raised here
            // carries that fixed tag.
            m_requestSync.Invoke(nameof(TalrorixConfigurationProviderOnConfigUpdated),
                OfflineSynchronizationOperationType.TalrorixSettings);
        }
    }
}
