/*
 * Picks, among all cardholder groups and all cardholders in the proxy, those whose related access
 * point rules, as GetAllRelatedAccessPointRules collects them, share at least one Guid with the
 * given rules. Specific groups are looked up by Guid with no rule test. Antipassback exemptions
 * are read only from the cardholders that pass the rule test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// The cardholders and cardholder groups the given access rules concern (those whose rules, with their
    /// parents', include one of them).
    /// </summary>
    public sealed class CardholderAndCardholderGroupScanner : ICardholderAndCardholderGroupScanner
    {
        private readonly IDatastoreProxy m_proxy;
        private readonly HashSet<Guid> m_rules;

        public CardholderAndCardholderGroupScanner(IDatastoreProxy proxy, Lantedor.AccessControl.Extensions.Interfaces.IAccessControlDataModel dataModel, IEnumerable<AccessRule> accessRules,
            ICustomFieldToSynchronizePolicy customFieldsToSync, Lantedor.Diagnostics.Logging.ILogger logger)
        {
            m_proxy = proxy;
            // A set, so each Contains is a hash lookup; duplicate rules collapse into one, and an
            // empty rule list means nothing ever matches.
            m_rules = new HashSet<Guid>(accessRules.Select(r => r.EntityGuid));
        }

        public IEnumerable<CardholderGroup> GetCardholderGroups()
            => ProxyEntities.All<IBOCardholderGroup>(m_proxy, EntityType.CardholderGroup)
                .Where(g => { var rules = new List<Guid>(); return g.GetAllRelatedAccessPointRules(ref rules) && rules.Any(m_rules.Contains); })
                .Select(g => new CardholderGroup(g.EntityGuid, g.Name))
                .ToList();

        public IEnumerable<Cardholder> GetCardholders()
            => ProxyEntities.All<IBOCardholder>(m_proxy, EntityType.Cardholder)
                .Where(c => { var rules = new List<Guid>(); return c.GetAllRelatedAccessPointRules(ref rules) && rules.Any(m_rules.Contains); })
                .Select(c => new Cardholder(c.EntityGuid, c.Name))
                .ToList();

        public IEnumerable<CardholderGroup> GetSpecificCardholderGroups(IEnumerable<Guid> extraGroupsToScan)
            => ProxyEntities.Get<IBOCardholderGroup>(m_proxy, extraGroupsToScan).Select(g => new CardholderGroup(g.EntityGuid, g.Name)).ToList();

        /// <summary>The cardholders exempt from antipassback among those scanned.</summary>
        public IEnumerable<Guid> GetAntipassbackFreebies()
            => ProxyEntities.Get<IBOCardholder>(m_proxy, GetCardholders().Select(c => c.EntityGuid)).Where(c => c.AntipassbackExemption).Select(c => c.EntityGuid).ToList();
    }
}
