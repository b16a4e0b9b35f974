using System;

namespace Lantedor.AccessControl.Extensions.Talrorix.Configuration
{
    /// <summary>
    /// Role-wide settings of the Talrorix (SMC) drivers.
    /// </summary>
    public sealed class TalrorixConfig
    {
        public bool IgnoreCardholderAndCredentialCustomFields { get; set; }

        /// <summary>When set, a change of custom field values does not start a synchronisation.</summary>
        public bool IgnoreCustomFieldsChanges { get; set; }

        public int MaximumConcurrentOfflineSynchronizations { get; set; } = 4;

        public bool ActivatePeerToPeer { get; set; }

        public bool UseGlobalAntipassback { get; set; }

        public P2PConfig P2P { get; set; } = new P2PConfig();

        /// <summary>The round-trip time expected from a unit on a quiet network.</summary>
        public TimeSpan BaselineLatency { get; set; } = TimeSpan.FromMilliseconds(100);
    }
}
