// Stand-in for the host platform's enumeration helpers called as Extension.X(value).
using Lantedor.Platform.BusinessObjects;
using Lantedor.Sentinel.Common.Enumerations.Images;

namespace Lantedor.Synergis.Common.Enumerations
{
    public static class Extension
    {
        /// <summary>The small image of the entity type (its EnumerationAttribute's, else none).</summary>
        public static SmallImage GetSmallImage(EntityType entityType) => EnumImageExtensions.GetSmallImage(entityType);

        /// <summary>The member's text: that of its EnumerationAttribute's resource, else its name.</summary>
        public static string GetLocalizedString(this System.Enum value)
        {
            EnumerationAttribute attribute = value.GetEnumerationAttribute();
            return attribute != null && attribute.ResourceId != 0 ? Lantedor.Sentinel.Resources.TLanguage.GetString(attribute.ResourceId) : value.ToString();
        }

        /// <summary>The member's description: its DescriptionAttribute's text, else its name.</summary>
        public static string GetDescription(this System.Enum value)
            => value.GetAttributeOfType<System.ComponentModel.DescriptionAttribute>()?.Description ?? value.ToString();

        /// <summary>The small image of any enum member (its EnumerationAttribute's, else none).</summary>
        public static SmallImage GetSmallImage<T>(this T value) where T : struct, System.Enum => EnumImageExtensions.GetSmallImage(value);

        /// <summary>The privileges an action of that type needs: the PrivilegeSecurity attributes of its member.</summary>
        public static PrivilegeSecurityAttribute[] GetRequiredPrivileges(this ActionType actionType) => actionType.GetFieldAttributes<PrivilegeSecurityAttribute>();

        /// <summary>Whether roles of that kind import entities they then own (directories, federations, cardholder management).</summary>
        public static bool CanOwnEntities(this ExternalSystemType type)
        {
            switch (type)
            {
                case ExternalSystemType.MicrosoftActiveDirectory:
                case ExternalSystemType.FederatedDirectory:
                case ExternalSystemType.Federation:
                case ExternalSystemType.CardholderManagement:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>The kind of unit a device of that type belongs to: readers and card readers to access-control units, cameras to video units.</summary>
        public static EntityType GetParentUnitType(this DeviceType deviceType)
        {
            switch (deviceType)
            {
                case DeviceType.Reader:
                case DeviceType.CardReader:
                case DeviceType.Input:
                case DeviceType.Output:
                    return EntityType.AccessControlUnit;
                case DeviceType.Camera:
                    return EntityType.VideoUnit;
                default:
                    return EntityType.Unit;
            }
        }

        /// <summary>The entity type as a list of one.</summary>
        public static System.Collections.Generic.List<EntityType> ObjectToList(this EntityType entityType) => new System.Collections.Generic.List<EntityType> { entityType };

        /// <summary>Whether entities of that type can be shared with other systems (cardholder data: cardholders, their groups and credentials).</summary>
        public static bool Shareable(this EntityType entityType)
            => entityType == EntityType.Cardholder || entityType == EntityType.CardholderGroup || entityType == EntityType.Credential;

        /// <summary>The member's EnumerationAttribute, or null when it has none.</summary>
        public static EnumerationAttribute GetEnumerationAttribute(System.Enum value) => EnumerationExtensions.GetEnumerationAttribute(value);
    }
}
