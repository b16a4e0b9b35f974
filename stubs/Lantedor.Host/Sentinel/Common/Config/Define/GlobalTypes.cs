// Stand-in for the host's global lists of entity types and its table of type definitions. The product's table is not
// here: a type is named by the text id its EnumerationAttribute gives, else by its number, and an entity type is
// displayed unless it is None, Unknown or All; no role type is known.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.Config.Define
{
    public static class GlobalTypes
    {
        /// <summary>The entity types that can start actions (sources of events with actions).</summary>
        public static ReadOnlyCollection<EntityType> SupportActionsEntityTypes { get; } = new List<EntityType>
        {
            EntityType.Area, EntityType.Camera, EntityType.Cardholder, EntityType.Door, EntityType.Elevator,
            EntityType.Event, EntityType.Unit, EntityType.User, EntityType.Zone, EntityType.CommonEvent,
        }.AsReadOnly();

        public static EntityTypeDefinition GetEntityDefinition(EntityType entityType) => new EntityTypeDefinition
        {
            NameResourceID = entityType.GetEnumerationAttribute()?.ResourceId ?? (int)entityType,
            IsDisplayed = entityType != EntityType.None && entityType != EntityType.Unknown && entityType != EntityType.All,
            // No plural names are known here: the plural text ids are the type's name id.
            PluralNameUpperCaseResourceID = entityType.GetEnumerationAttribute()?.ResourceId ?? (int)entityType,
            PluralNameLowerCaseResourceID = entityType.GetEnumerationAttribute()?.ResourceId ?? (int)entityType,
            // A real entity type (not None, Unknown or All) can be secured, renamed and queried.
            IsSecurable = entityType != EntityType.None && entityType != EntityType.Unknown && entityType != EntityType.All,
            IsNameEditable = entityType != EntityType.None && entityType != EntityType.Unknown && entityType != EntityType.All,
            IsQueryable = entityType != EntityType.None && entityType != EntityType.Unknown && entityType != EntityType.All,
            // A real entity type can be navigated to.
            CanNavigateTo = entityType != EntityType.None && entityType != EntityType.Unknown && entityType != EntityType.All,
        };

        public static ExternalSystemDefinition GetApplicationDefinition(ApplicationType applicationType)
            => new ExternalSystemDefinition { NameResourceID = (int)applicationType };

        /// <summary>The definition of a role type: no role type is known here, so none is a trademark and the name id is 0.</summary>
        public static ExternalSystemDefinition GetExternalSystemDefinition(Guid roleType) => new ExternalSystemDefinition();

        public static ExternalSystemDefinition GetExternalSystemDefinition(ExternalSystemType externalSystemType)
            => new ExternalSystemDefinition { NameResourceID = (int)externalSystemType };

        /// <summary>The entity types that live in the area hierarchy.</summary>
        public static ReadOnlyCollection<EntityType> HierarchichalEntityTypes { get; } = new List<EntityType>
        {
            EntityType.Area, EntityType.Camera, EntityType.Door, EntityType.Elevator, EntityType.Zone, EntityType.IntrusionArea,
            EntityType.LprUnit, EntityType.Patroller, EntityType.CashRegister, EntityType.Sequence, EntityType.AccessPoint,
        }.AsReadOnly();

        /// <summary>The hierarchical types and the other types the system configuration can hold.</summary>
        public static ReadOnlyCollection<EntityType> AllHierarchichalEntityTypes { get; } = new List<EntityType>(HierarchichalEntityTypes)
        {
            EntityType.Partition, EntityType.Cardholder, EntityType.CardholderGroup, EntityType.Credential, EntityType.User,
            EntityType.UserGroup, EntityType.Network, EntityType.Unit, EntityType.Device, EntityType.CustomEntity,
        }.AsReadOnly();

        /// <summary>The role types whose children follow the role into a partition (none in the stand-in).</summary>
        public static ReadOnlyCollection<System.Guid> RolesWithPartitionRelatedChildren { get; } = new List<System.Guid>().AsReadOnly();

        public static bool IsAccessPointGroup(EntityType entityType) => entityType == EntityType.AccessPointGroup;

        /// <summary>Whether entities of the type have a running state (roles, servers, units and the devices they drive).</summary>
        public static bool DoesSupportRunning(EntityType entityType)
        {
            switch (entityType)
            {
                case EntityType.Role:
                case EntityType.Server:
                case EntityType.Application:
                case EntityType.Unit:
                case EntityType.AccessControlUnit:
                case EntityType.IntrusionUnit:
                case EntityType.LprUnit:
                case EntityType.ArchiverUnit:
                case EntityType.AccessManagerUnit:
                case EntityType.CameraUnit:
                case EntityType.Camera:
                case EntityType.Patroller:
                case EntityType.Workstation:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>The role types whose owned entities can be converted to local ones (none is known here).</summary>
        public static ReadOnlyCollection<System.Guid> SupportConversionOfOwnedEntitiesToLocalRoleTypes { get; } = new List<System.Guid>().AsReadOnly();
    }
}
