/*
 * Puts a cardholder-and-group scanner and a visitor delegation scanner, both built on the proxy of
 * the custom field value repository, behind one interface. Each question first checks the
 * cancellation token, then runs the scan directly on the caller's thread, with no work item
 * queued.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Lantedor.AccessControl.Domain.Interfaces;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// The cardholders, groups and visitor delegations the given access rules concern, read from the directory
    /// behind the data model's custom field value repository; stops when the synchronisation is cancelled.
    /// </summary>
    public sealed class CardholderAndCardholderGroupScannerRepoBased : ICardholderAndGroupAndDelegationScanner
    {
        private readonly CardholderAndCardholderGroupScanner m_cardholders;
        private readonly VisitorDelegationScanner m_delegations;
        private readonly CancellationToken m_cancellationToken;

        public CardholderAndCardholderGroupScannerRepoBased(IAccessControlDataModelWithRepositories dataModel, Lantedor.Diagnostics.Logging.ILogger logger,
            IEnumerable<AccessRule> accessRules, ICustomFieldToSynchronizePolicy customFieldsToSync, CustomFieldValueRepository modelFields, CancellationToken cancellationToken)
        {
            // Both scanners share modelFields.Proxy, so they read the same directory entities; the
            // data model and the policy go only to the cardholder scanner.
            m_cardholders = new CardholderAndCardholderGroupScanner(modelFields.Proxy, dataModel, accessRules, customFieldsToSync, logger);
            m_delegations = new VisitorDelegationScanner(modelFields.Proxy, logger);
            m_cancellationToken = cancellationToken;
        }

        public IEnumerable<CardholderGroup> GetCardholderGroups() => Checked(m_cardholders.GetCardholderGroups);
        public IEnumerable<Cardholder> GetCardholders() => Checked(m_cardholders.GetCardholders);
        public IEnumerable<CardholderGroup> GetSpecificCardholderGroups(IEnumerable<Guid> extraGroupsToScan) => Checked(() => m_cardholders.GetSpecificCardholderGroups(extraGroupsToScan));
        /// <summary>
        /// Goes through the cardholder scanner, which scans the cardholders again to find the
        /// exemptions.
        /// </summary>
        public IEnumerable<Guid> GetAntipassbackFreebies() => Checked(m_cardholders.GetAntipassbackFreebies);
        public IEnumerable<VisitorDelegation> GetVisitorDelegations() => Checked(m_delegations.GetVisitorDelegations);

        private T Checked<T>(Func<T> scan)
        {
            // Checked before the scan and never during it; a cancellation that comes mid-scan
            // shows only on the next call, as an OperationCanceledException.
            m_cancellationToken.ThrowIfCancellationRequested();
            return scan();
        }
    }
}
