using System;
using System.Threading.Tasks;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Workflows;
using Lantedor.UnitAssistant.Interface.Common;

namespace Lantedor.UnitAssistant.Interface.Settings
{
    /// <summary>
    /// Used to handle settings of the UnitAssistant using the datastore proxy
    /// </summary>
    public class UnitAssistantSettingsFacade : IUnitAssistantSettingsFacade
    {
        //Set to not nullable as UAR role is required to work.
        private readonly IDatastoreProxy m_proxy;
        /// <summary>
        /// Read once at construction, so a later change to the configured role id is not picked up
        /// by this instance.
        /// </summary>
        private readonly Guid m_uarGuid;

        /// <summary>
        /// The default constructor of the Settings Facade
        /// </summary>
        /// <param name="proxy">The proxy required to handle settings</param>
        public UnitAssistantSettingsFacade(IDatastoreProxy proxy)
        {
            Guard.ArgumentNotNull(proxy, nameof(proxy));

            m_proxy = proxy;
            m_uarGuid = m_proxy.EntityManager.SystemConfiguration.UnitAssistantId;
        }

        /// <summary>
        /// Gets the settings of the unit assistant
        /// </summary>
        public async Task<UnitAssistantSettings> GetSettingsAsync()
        {
            // Reading and parsing run inside a work item of the entity manager.
            return await m_proxy.EntityManager.DoWorkItemAsync(() => UnitAssistantSettings.Parse(GetXmlInfo().UnitAssistantSettings)).ConfigureAwait(false);
        }

        /// <summary>
        /// Gets the settings of the unit assistant
        /// </summary>
        public UnitAssistantSettings GetSettings()
        {
            // Task.Run moves the async call off the caller's synchronization context before
            // blocking on it.
            return Task.Run(GetSettingsAsync).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Updates the settings and persist it in DB
        /// </summary>
        /// <param name="newSettings">The settings to update and persit</param>
        public async Task UpdateAndPersistSettingsAsync(UnitAssistantSettings newSettings)
        {
            Guard.ArgumentNotNull(newSettings, nameof(newSettings));

            await m_proxy.EntityManager.DoWorkItemAsync(() =>
            {
                UpdateUnitAssistantSettings(newSettings, true);
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Updates the settings and persist it in DB
        /// </summary>
        /// <param name="newSettings">The settings to update</param>
        public void UpdateAndPersistSettings(UnitAssistantSettings newSettings)
        {
            // Wait wraps any failure in AggregateException, while GetSettings rethrows the
            // original exception.
            Task.Run(() => UpdateAndPersistSettingsAsync(newSettings)).Wait();
        }

        /// <summary>
        /// Updates the settings but does not persit it in DB. The settings needs to be saved by some other background entity.
        /// </summary>
        /// <param name="newSettings">The settings to update</param>
        public async Task UpdateSettingsAsync(UnitAssistantSettings newSettings)
        {
            Guard.ArgumentNotNull(newSettings, nameof(newSettings));

            await m_proxy.EntityManager.DoWorkItemAsync(() =>
            {
                UpdateUnitAssistantSettings(newSettings, false);
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Updates the settings but does not persit it in DB. The settings needs to be saved by some other background entity.
        /// </summary>
        /// <param name="newSettings">The settings to update</param>
        public void UpdateSettings(UnitAssistantSettings newSettings)
        {
            Task.Run(() => UpdateSettingsAsync(newSettings)).Wait();
        }

        /// <summary>
        /// Replaces all stored settings with the merged dictionary of newSettings; names left out
        /// of newSettings are removed from the XML.
        /// </summary>
        private void UpdateUnitAssistantSettings(UnitAssistantSettings newSettings, bool persistChanges)
        {
            var xmlInfo = GetXmlInfo();
            xmlInfo.UnitAssistantSettings = newSettings.ToDictionary();

            var specificXml = UnitAssistantXmlInfoSerializationHelper.Serialize(xmlInfo);

            var unitAssistantBo = GetUnitAssistantBo();
            unitAssistantBo.SpecificXml = specificXml;

            // Without persisting, the change stays only on the in-memory role entity.
            if (persistChanges)
            {
                PersistUnitAssistantBoChanges();
            }
        }

        private IBORole GetUnitAssistantBo()
        {
            var unitAssistantBo = m_proxy.EntityManager.GetEntity<IBORole>(m_uarGuid);

            if (unitAssistantBo == null)
            {
                throw new UnitAssistantSettingException(UnitAssistantSettingErrorCode.RoleNotFound);
            }

            return unitAssistantBo;
        }

        private void PersistUnitAssistantBoChanges()
        {
            bool operationResult;
            try
            {
                // A false result and a thrown exception are reported with different error codes.
                operationResult = m_proxy.EntityManager.SafeUpdateDS();
            }
            catch (Exception e)
            {
                throw new UnitAssistantSettingException("Exception occurred with the proxy while updating unit assistant specific xml in BO", e, UnitAssistantSettingErrorCode.ProxyError);
            }

            if (!operationResult)
            {
                throw new UnitAssistantSettingException("Unit assistant BO could not be updated", UnitAssistantSettingErrorCode.UpdateFailed);
            }
        }

        private UnitAssistantXmlInfo GetXmlInfo()
        {
            var serializedXmlInfo = GetUnitAssistantBo().SpecificXml;

            // A role with empty or missing XML is reported as an invalid setting rather than as
            // having empty settings.
            if (string.IsNullOrEmpty(serializedXmlInfo))
            {
                throw new UnitAssistantSettingException("The UAR settings does not exist or can't be found", UnitAssistantSettingErrorCode.InvalidSetting);
            }

            return UnitAssistantXmlInfoSerializationHelper.Deserialize(serializedXmlInfo);
        }
    }
}
