/*
 * Builds the scanner that supplies cardholders, cardholder groups, visitor delegations and
 * antipassback entries, choosing between two set-ups by a feature flag that is read on each call.
 * With the flag on, one repository-based scanner does all of it. With the flag off, a proxy-based
 * cardholder scanner is wrapped twice: first to add the groups for the given doors, then in a
 * proxy-delegating layer that carries the cancellation token. A visitor delegation scanner gets
 * the same kind of outer layer, and CardholderAndDelegationComboScanner joins the two. Both paths
 * finish synchronously and return an already completed task.
 */
using Lantedor.AccessControl.Extensions.Talrorix;
using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;
using Lantedor.Diagnostics.Logging;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.AccessControl.Domain.Interfaces;
using Lantedor.AccessControl.Interfaces;
using Unity;
using Lantedor.AccessControl.Common;
using Lantedor.AccessControl.Extensions.Interfaces;
using Lantedor.AccessControl.Extensions;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    public class CardholderAndCardholderGroupScannerFactoryImpl : ICardholderAndCardholderGroupScannerFactory
    {
        private ILogger Logger { get; }
        private IDatastoreProxy Proxy { get; }
        private IAccessControlDataModelWithRepositories DataModel { get; }
        private ICustomFieldToSynchronizePolicy CustomFieldsToSync { get; }

        public Task<ICardholderAndGroupAndDelegationScanner> CreateAsync(IEnumerable<AccessRule> accessRules, IEnumerable<Door> doors, CancellationToken cancellationToken)
        {
            // The flag is checked at every call, so switching it affects the next scanner created.
            // The doors argument is not used in this branch.
            if (AccessControlFeatureFlags.AccessManagerSynchronization.Instance.RepositoryScannersForTalrorixEnabled)
            {
                var cfRepo = new CustomFieldValueRepository(Proxy);
                return Task.FromResult((ICardholderAndGroupAndDelegationScanner)new CardholderAndCardholderGroupScannerRepoBased(DataModel, Logger, accessRules, CustomFieldsToSync, cfRepo, cancellationToken));
            }

            var originalScanner = new CardholderAndCardholderGroupScanner(Proxy, DataModel, accessRules, CustomFieldsToSync, @Logger);
            // The base scanner is innermost, AddCardholderGroups adds the groups found for the
            // doors, and the proxy-delegated wrapper is outermost, so callers reach the inner
            // scanners only through it. CustomFieldAwareCardholderGroupScanner.GetCardholderGroups
            // is invoked here, during CreateAsync, not when the scanner is later queried.
            ICardholderAndCardholderGroupScanner scanner =
                new AddCardholderGroups(
                    originalScanner,
                    CustomFieldAwareCardholderGroupScanner.GetCardholderGroups(Proxy, DataModel, doors));
            scanner = new CardholderAndCardholderGroupScannerProxyDelegated(Proxy, scanner, cancellationToken);

            IVisitorDelegationScanner visitorDelegationScanner = new VisitorDelegationScanner(Proxy, @Logger);
            visitorDelegationScanner = new VisitorDelegationScannerProxyDelegated(Proxy, visitorDelegationScanner, cancellationToken);

            return Task.FromResult((ICardholderAndGroupAndDelegationScanner)new CardholderAndDelegationComboScanner(scanner, visitorDelegationScanner));
        }

        public CardholderAndCardholderGroupScannerFactoryImpl(
            IDatastoreProxy Proxy,
            IAccessControlDataModelWithRepositories DataModel,
            ICustomFieldToSynchronizePolicy CustomFieldsToSync,
            ILogger logger
        )
        {
            this.Proxy = Proxy;
            this.DataModel = DataModel;
            this.CustomFieldsToSync = CustomFieldsToSync;
            Logger = logger;
        }
    }

    /// <summary>
    /// Routes each query to one of two parts: cardholder, group and antipassback queries go to the
    /// cardholder scanner, and visitor delegation queries go to the delegation scanner.
    /// </summary>
    public class CardholderAndDelegationComboScanner : ICardholderAndGroupAndDelegationScanner
    {
        private readonly ICardholderAndCardholderGroupScanner m_cardholderScanner;
        private readonly IVisitorDelegationScanner m_visitorDelegationScanner;

        public CardholderAndDelegationComboScanner(ICardholderAndCardholderGroupScanner cardholderScanner, IVisitorDelegationScanner visitorDelegationScanner)
        {
            m_cardholderScanner = cardholderScanner;
            m_visitorDelegationScanner = visitorDelegationScanner;
        }

        public IEnumerable<CardholderGroup> GetCardholderGroups()
        {
            return m_cardholderScanner.GetCardholderGroups();
        }

        public IEnumerable<Cardholder> GetCardholders()
        {
            return m_cardholderScanner.GetCardholders();
        }

        /// <summary>
        /// Returns an empty sequence for any input, including null or an empty id list, without
        /// consulting the cardholder scanner.
        /// </summary>
        public IEnumerable<CardholderGroup> GetSpecificCardholderGroups(IEnumerable<Guid> extraGroupsToScan)
        {
            return Enumerable.Empty<CardholderGroup>();
        }

        public IEnumerable<VisitorDelegation> GetVisitorDelegations()
        {
            return m_visitorDelegationScanner.GetVisitorDelegations();
        }

        public IEnumerable<Guid> GetAntipassbackFreebies()
        {
            return m_cardholderScanner.GetAntipassbackFreebies();
        }
    }
}
