namespace Lantedor.AccessControl.Extensions.Talrorix.Configuration
{
    /// <summary>
    /// Peer-to-peer settings of Talrorix units: whether the unit-to-unit links are synchronised and how the
    /// accounts the units use between them are managed.
    /// </summary>
    public sealed class P2PConfig
    {
        public bool SyncEnabled { get; set; }

        public AccountManagementConfig AccountManagement { get; set; }

        public sealed class AccountManagementConfig
        {
            /// <summary>Every unit holds an account for every other unit; null when not managed so.</summary>
            public FullyConnectedConfig FullyConnected { get; set; }
        }

        public sealed class FullyConnectedConfig
        {
        }
    }
}
