// The system configuration entity as the example host's directory holds it (every directory has one): it defines no
// system-wide event-to-action (the unit's IO linker rules ask it for them); the rest of its settings are not used here.
using System;
using System.Collections.Generic;
using Lantedor.Platform.Interfaces.License;
using Lantedor.Sentinel.Common.Interfaces.License;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using SMCUnitExample.Host;

namespace VertXUnitExample.Host
{
    public sealed class HostSystemConfigurationEntity : HostEntity, IBOSystemConfiguration
    {
        /// <summary>
        /// The name is always "System" and the Guid is always Guids.SystemConfiguration, so every
        /// instance shares one Guid. Two instances could not be told apart by their id.
        /// </summary>
        public HostSystemConfigurationEntity() : base(EntityType.SystemConfiguration, "System", Guids.SystemConfiguration)
        {
        }

        /// <summary>
        /// Every IBOSystemConfiguration member is implemented explicitly and throws
        /// NotSupportedException. Code that reaches one through the interface fails when it calls
        /// it, instead of getting an empty or default value.
        /// </summary>
        Guid IBOSystemConfiguration.UnitAssistantId => throw new NotSupportedException();
        CustomEntityTypeDescriptor IBOSystemConfiguration.GetCustomEntityTypeDescriptor(Guid? customEntityType) => throw new NotSupportedException();
        ITLicenseInfo IBOSystemConfiguration.License => throw new NotSupportedException();
        /// <summary>
        /// License usage and maximum usage throw as well, so no licence count can be read from this
        /// entity.
        /// </summary>
        int IBOSystemConfiguration.GetLicenseItemUsage(LicenseItem item) => throw new NotSupportedException();
        int IBOSystemConfiguration.GetLicenseItemMaxUsage(LicenseItem item) => throw new NotSupportedException();
        /// <summary>
        /// All three GetSystemConfigElement overloads throw: by type alone, by type and
        /// configuration Guid, and by type and int owner.
        /// </summary>
        string IBOSystemConfiguration.GetSystemConfigElement(SystemConfigurationType type) => throw new NotSupportedException();
        IList<SystemConfigElement> IBOSystemConfiguration.GetSystemConfigElements(SystemConfigurationType type) => throw new NotSupportedException();
        /// <summary>
        /// Writing a setting throws too, so this entity can be neither read from nor updated
        /// through the interface.
        /// </summary>
        void IBOSystemConfiguration.AddOrUpdateSystemConfigElement(SystemConfigurationType type, Guid id, Guid owner, string data, int version) => throw new NotSupportedException();
        Guid IBOSystemConfiguration.DefaultNetwork => throw new NotSupportedException();
        /// <summary>
        /// Custom events and event types throw rather than returning empty lists, so a caller that
        /// lists them fails at the call.
        /// </summary>
        IList<ICustomEvent> IBOSystemConfiguration.CustomEvents => throw new NotSupportedException();
        ICustomEvent IBOSystemConfiguration.GetCustomEvent(int eventId) => throw new NotSupportedException();
        string IBOSystemConfiguration.GetSystemConfigElement(SystemConfigurationType type, Guid configuration) => throw new NotSupportedException();
        IList<EventTypeData> IBOSystemConfiguration.Events => throw new NotSupportedException();
        IList<CustomEntityTypeDescriptor> IBOSystemConfiguration.ListCustomEntityTypeDescriptors() => throw new NotSupportedException();
        ICollection<string> IBOSystemConfiguration.Certificates => throw new NotSupportedException();
        int IBOSystemConfiguration.GetCertificateUsage(string applicationId) => throw new NotSupportedException();
        List<Guid> IBOSystemConfiguration.RootPartitions => throw new NotSupportedException();
        IEnumerable<string> IBOSystemConfiguration.GetIncidentCategories() => throw new NotSupportedException();
        /// <summary>
        /// Reading or updating incident categories throws NotSupportedException.
        /// </summary>
        void IBOSystemConfiguration.UpdateIncidentCategories(IEnumerable<string> categories) => throw new NotSupportedException();
        bool IBOSystemConfiguration.IsEnabledAuditLog(Guid activityType) => throw new NotSupportedException();
        Guid IBOSystemConfiguration.FailOverDirectory => throw new NotSupportedException();
        UpdaterServiceData IBOSystemConfiguration.UpdaterServiceData => throw new NotSupportedException();
        int IBOSystemConfiguration.MaxImageFileSizeInKB => throw new NotSupportedException();
        /// <summary>
        /// Looking up custom action or entity type descriptors throws for every Guid, including
        /// null.
        /// </summary>
        Lantedor.Synergis.Routables.Actions.CustomActionTypeDescriptor IBOSystemConfiguration.GetCustomActionTypeDescriptor(Guid customActionType) => throw new NotSupportedException();
        Guid IBOSystemConfiguration.MapManagerId => throw new NotSupportedException();
        string IBOSystemConfiguration.GetSystemConfigElement(SystemConfigurationType type, int owner) => throw new NotSupportedException();
        ICustomField IBOSystemConfiguration.GetCustomField(Guid customFieldGuid) => throw new NotSupportedException();
    }
}
