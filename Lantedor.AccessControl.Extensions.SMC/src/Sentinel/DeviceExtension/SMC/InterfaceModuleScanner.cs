/*
 * Finds the interface modules belonging to one unit by scanning every interface module entity in
 * the directory and keeping those whose Unit matches. Each match is returned as its Guid and name.
 */
namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using System.Collections.Generic;
    using System.Linq;
    using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;
    using Lantedor.Sentinel.DeviceExtension.SMC.Manager.Interfaces;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

    /// <summary>
    /// The interface modules of the unit that the host owns (those the directory places under the unit).
    /// </summary>
    public sealed class InterfaceModuleScanner : IInterfaceModuleScanner
    {
        private readonly IDatastoreProxy m_proxy;
        private readonly SynchronizationDataSource m_source;
        private readonly IBOAccessControlUnit m_unit;

        public InterfaceModuleScanner(IDatastoreProxy proxy, SynchronizationDataSource source, IBOAccessControlUnit unit)
        {
            m_proxy = proxy;
            m_source = source;
            m_unit = unit;
        }

        public IReadOnlyCollection<InterfaceModule> GetInterfaceModules()
        {
            // With no unit entity, the Guid of the synchronisation source stands in, so the scan
            // still works from the Guid alone.
            var unitGuid = m_unit?.EntityGuid ?? m_source.UnitGuid;
            // Every module in the directory is loaded to test ownership, so the cost grows with
            // the whole directory rather than the unit; modules that cannot be loaded are skipped.
            return m_proxy.EntityManager.GetEntityList(EntityType.InterfaceModule)
                .Select(g => m_proxy.EntityManager.GetEntity<IBOInterfaceModule>(g))
                .Where(m => m != null && m.Unit == unitGuid)
                .Select(m => new InterfaceModule(m.EntityGuid, m.Name))
                .ToList();
        }
    }
}
