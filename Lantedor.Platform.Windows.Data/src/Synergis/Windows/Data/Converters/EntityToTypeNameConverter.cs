/*
 * Turns an entity Guid into a localized, readable type name. Several entity types get a more
 * specific name first: applications by their application type, roles by their external system
 * definition and subtype, ghost and wearable cameras by fixed strings, and custom entities by
 * their type descriptor. When no specific name applies, the switch breaks out and the generic name
 * from the entity type's definition is used. Without a Proxy, or for a non-Guid value, the result
 * is an empty string, while a Guid with no known entity gives null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Synergis.Windows.Data.Converters
{
    [ValueConversion(typeof(Guid), typeof(string))]
    public sealed class EntityToTypeNameConverter : WorkspaceConverter
    {
        #region IValueConverter Members
        /// <summary>
        /// Convert guid of a BoEntity to the entity Type.
        /// </summary>
        /// <param name="value">The guid used for retrieving BoEntity.</param>
        /// <param name="typeTarget">The type that will receive the final result of the conversion.</param>
        /// <param name="parameter">The type of the string.</param>
        /// <param name="culture">The CultureInfo that will be used in the conversion (ie. what language).  This is ignored in this converter.</param>
        /// <returns>A nicely formatted <see cref="EntityType"/> </returns>
        public override object Convert(object value, Type typeTarget, object parameter, CultureInfo culture)
        {
            if (Proxy != null && value is Guid)
            {
                Guid boEntityGuid = (Guid)value;
                var boEntity = Proxy.EntityManager.GetEntity<IBOEntity>(boEntityGuid);
                if (boEntity != null)
                {
                    switch (boEntity.Type)
                    {
                        case EntityType.Application:
                            // The entity is fetched again as IBOApplication to read AppType; if
                            // that lookup fails, the generic entity type name is used.
                            IBOApplication app = Proxy.EntityManager.GetEntity<IBOApplication>(boEntityGuid);
                            if (app != null)
                            {
                                return TTrademark.GetString(GlobalTypes.GetApplicationDefinition(app.AppType).NameResourceID);
                            }
                            break;
                        case EntityType.Role:
                            IBORole role = Proxy.EntityManager.GetEntity<IBORole>(boEntityGuid);
                            if (role != null)
                            {
                                Guid roleType = role.RoleType;
                                var def = GlobalTypes.GetExternalSystemDefinition(roleType);
                                // Definitions flagged with TrademarkResource take their name from
                                // TTrademark; the rest go through TLanguage.
                                if (def.TrademarkResource)
                                {
                                    return TTrademark.GetString(def.NameResourceID);
                                }

                                var externalType = RoleGuids.GetExternalSystemType(roleType);
                                if (externalType == ExternalSystemType.GenericExternalSystem)
                                {
                                    int resourceId = RoleSubTypeGuids.GetResourceId(role.RoleSubType);
                                    // Only a non-negative resource id is used; otherwise the name
                                    // from the external system definition is returned.
                                    if (resourceId >= 0)
                                    {
                                        return TLanguage.GetString(resourceId);
                                    }
                                }

                                return TLanguage.GetString(def.NameResourceID);
                            }
                            break;
                        case EntityType.Camera:
                            var camera = Proxy.EntityManager.GetEntity<IBOCamera>(boEntityGuid);
                            // Ghost is tested before wearable, so a camera flagged as both shows
                            // the ghost text; a camera with neither flag gets the generic camera
                            // name.
                            if (camera != null && camera.IsGhostCamera)
                            {
                                return TLanguage.GetString(11689);
                            }

                            if (camera != null && camera.IsWearableCamera)
                            {
                                return TLanguage.GetString(13964);
                            }

                            break;
                        case EntityType.CustomEntity:
                            {
                                var customEntity = Proxy.EntityManager.GetEntity<IBOCustomEntity>(boEntityGuid);
                                if (customEntity != null)
                                {
                                    var customEntityTypeDescriptor = Proxy.EntityManager.SystemConfiguration.GetCustomEntityTypeDescriptor(customEntity.CustomEntityType);
                                    // A custom entity whose type has no descriptor in the system
                                    // configuration gets a fixed fallback name rather than the
                                    // generic custom entity name.
                                    if (customEntityTypeDescriptor != null)
                                    {
                                        return customEntityTypeDescriptor.GetTypeName(TLanguage.CurrentCulture);
                                    }

                                    return TLanguage.GetString(10237);
                                }
                            }
                            break;

                    }

                    // Reached for every type without its own case and for each case that breaks
                    // out.
                    return TLanguage.GetString(GlobalTypes.GetEntityDefinition(boEntity.Type).NameResourceID);
                }
                return null;
            }
            return string.Empty;
        }
        #endregion
    }
}
