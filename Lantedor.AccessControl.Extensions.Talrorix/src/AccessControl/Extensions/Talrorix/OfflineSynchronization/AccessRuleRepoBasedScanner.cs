using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.AccessControl.Domain.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// The access rules that apply at the access points of the given units. The entities are read from the directory behind the data model's custom field value repository,
    /// as the proxy scanner reads them.
    /// </summary>
    public sealed class AccessRuleRepoBasedScanner : IAccessRuleScanner
    {
        private readonly IAccessRuleScanner m_scanner;

        public AccessRuleRepoBasedScanner(IEnumerable<Guid> units, IAccessControlDataModelWithRepositories dataModel, Lantedor.Diagnostics.Logging.ILogger logger, ICustomFieldToSynchronizePolicy customFieldsToSync, CustomFieldValueRepository modelFields)
        {
            m_scanner = new AccessRuleScanner(modelFields.Proxy, units.Select(u => modelFields.Proxy.EntityManager.GetEntity<IBOAccessControlUnit>(u)).Where(u => u != null).SelectMany(u => u.GetUnitAccessPoints()).ToList(), dataModel, customFieldsToSync);
        }

        public IEnumerable<AccessRule> GetAccessRules() => m_scanner.GetAccessRules();
    }
}
