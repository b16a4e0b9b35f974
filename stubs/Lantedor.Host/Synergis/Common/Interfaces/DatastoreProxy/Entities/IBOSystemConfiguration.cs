// Stand-in for the host platform's system configuration entity (the directory's system-wide settings).
using System;
using System.Collections.Generic;
using Lantedor.Platform.Interfaces.License;
using Lantedor.Sentinel.Common.Interfaces.License;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOSystemConfiguration : IBOEntity
    {
        /// <summary>The Guid of the system's unit assistant role.</summary>
        Guid UnitAssistantId { get; }

        /// <summary>The descriptor of that custom entity type, or null.</summary>
        CustomEntityTypeDescriptor GetCustomEntityTypeDescriptor(Guid? customEntityType);
        /// <summary>The system's licence, or null before it is loaded.</summary>
        ITLicenseInfo License { get; }

        /// <summary>How many of that licence item the system uses.</summary>
        int GetLicenseItemUsage(LicenseItem item);

        /// <summary>How many of that licence item the licence allows.</summary>
        int GetLicenseItemMaxUsage(LicenseItem item);

        /// <summary>The text of the first element of that kind, or null.</summary>
        string GetSystemConfigElement(SystemConfigurationType type);

        IList<SystemConfigElement> GetSystemConfigElements(SystemConfigurationType type);

        void AddOrUpdateSystemConfigElement(SystemConfigurationType type, Guid id, Guid owner, string data, int version);

        /// <summary>The network new entities join; it identifies the system.</summary>
        Guid DefaultNetwork { get; }
        /// <summary>The system's licence.</summary>
        /// <summary>The custom events the system defines.</summary>
        IList<ICustomEvent> CustomEvents { get; }
        /// <summary>The custom event of that id, or null.</summary>
        ICustomEvent GetCustomEvent(int eventId);
        /// <summary>The XML of a configuration element of the system (null when it has none).</summary>
        string GetSystemConfigElement(SystemConfigurationType type, Guid configuration);
        /// <summary>The event types the system knows.</summary>
        IList<EventTypeData> Events { get; }
        /// <summary>The custom entity types registered (null when none are loaded).</summary>
        IList<CustomEntityTypeDescriptor> ListCustomEntityTypeDescriptors();
        /// <summary>The application ids of the SDK certificates the system has.</summary>
        ICollection<string> Certificates { get; }
        /// <summary>How many connections use the SDK certificate of that application id (0 when none).</summary>
        int GetCertificateUsage(string applicationId);

        /// <summary>The partitions at the top of the partition tree.</summary>
        List<Guid> RootPartitions { get; }
        IEnumerable<string> GetIncidentCategories();
        void UpdateIncidentCategories(IEnumerable<string> categories);
        /// <summary>Whether the activity trail records that kind of activity.</summary>
        bool IsEnabledAuditLog(Guid activityType);
        /// <summary>The directory (failover list) role's Guid.</summary>
        Guid FailOverDirectory { get; }
        UpdaterServiceData UpdaterServiceData { get; }
        int MaxImageFileSizeInKB { get; }

        /// <summary>The descriptor of that custom action type, or null when none is registered.</summary>
        Lantedor.Synergis.Routables.Actions.CustomActionTypeDescriptor GetCustomActionTypeDescriptor(Guid customActionType);

        /// <summary>The map manager role of the system.</summary>
        System.Guid MapManagerId { get; }

        /// <summary>The custom field of that id, or null.</summary>
        ICustomField GetCustomField(Guid customFieldGuid);
    }
}
