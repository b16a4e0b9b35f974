// Stand-in for the host platform's access-control feature flags. Feature availability stand-ins answer "not enabled".
namespace Lantedor.AccessControl.Common
{
    public static class AccessControlFeatureFlags
    {
        public sealed class AccessManagerSynchronization
        {
            public static AccessManagerSynchronization Instance { get; } = new AccessManagerSynchronization();

            private AccessManagerSynchronization()
            {
            }

            /// <summary>Synchronisation scanners that read the data model's repositories instead of the proxy.</summary>
            public bool RepositoryScannersForTalrorixEnabled => false;

            /// <summary>Partial synchronisation of cardholder groups with Talrorix units.</summary>
            public bool PartialCardholderGroupSyncToTalrorixEnabled => false;

            /// <summary>Talrorix units finalise a synchronisation without blocking until it is applied.</summary>
            public bool NotBlockingFinalize => false;
        }
    }
}
