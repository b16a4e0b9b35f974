using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

using Lantedor.Platform.Interfaces.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.Modules;
using Lantedor.Windows.Data.Options;
using Lantedor.Workspace;
using Lantedor.Workspace.Options;

using Epsilon = Lantedor.Epsilon.Common.Interfaces;

namespace Lantedor.Synergis.Windows.Data.Options
{
    /// <summary>
    /// Serializable option pages extension. Extension persistence page will read Store attribute and load value accordingly.
    /// </summary>
    [Serializable]
    [Lantedor.Serialization.BackwardCompatibilityIgnore]
    public abstract class OptionsExtensionBase : OptionsExtension, Lantedor.Serialization.ICompatibilityXmlSerializable, Lantedor.Serialization.ISimpleXmlSerializable
    {
        /// <summary>
        /// Contains elements that don't have a property equivalent.
        /// </summary>
        [XmlAnyElement]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public XmlElement[] CompatibilityElements { get; set; }

        /// <summary>
        /// Contains attributes that don't have a property equivalent.
        /// </summary>
        [XmlAnyAttribute]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public XmlAttribute[] CompatibilityAttributes { get; set; }

        /// <summary>
        /// Gets value indicating if the feature is licensed or not.
        /// </summary>
        /// <remarks>
        /// This property is required by <see cref="FeatureManager.FeatureAvailabilityManager"/>.
        /// </remarks>
        [XmlIgnore]
        public override bool IsLicensed
        {
            get
            {
                // Licensing starts as granted and is only revoked by a required license that is
                // missing or disabled. With no proxy or no system configuration, this part does
                // not block availability.
                bool isLicensed = true;

                if (Proxy != null)
                {
                    var config = Proxy.EntityManager.SystemConfiguration;
                    if (config != null)
                    {
                        // Get required licenses on this type, if any.
                        var reqLicenses = GetType().GetCustomAttributes(typeof(RequiredLicenseAttribute), true) as RequiredLicenseAttribute[];

                        // Check if all the required licenses are activated.
                        if (reqLicenses != null)
                        {
                            foreach (var reqLicense in reqLicenses)
                            {
                                // Every RequiredLicenseAttribute on the type or its bases must
                                // resolve to an enabled license option. One missing or disabled
                                // license is enough to fail, so the loop stops at the first one.
                                var lic = config.License.GetLicenseOption(reqLicense.LicenseIdentifier);

                                // A license option whose Value is null counts as disabled.
                                if ((lic == null) || !(lic.Value?.IsEnabled ?? false))
                                {
                                    isLicensed = false;
                                    break;
                                }
                            }
                        }
                    }
                }

                // The feature availability check runs even when licensing passed, and it can veto
                // the result. Both conditions must hold for the page to show as available.
                if (!FeatureManager.FeatureAvailabilityManager.Instance.IsAvailable(GetType()))
                    return false;

                return isLicensed;
            }
        }

        /// <summary>
        /// Gets or sets the proxy object connected to the data source.
        /// </summary>
        protected IDatastoreProxy Proxy { get; set; }

        /// <summary>
        /// Dispose variables and unsubscribe from events.
        /// </summary>
        public override void Dispose()
        {
            // Unsubscribe before the base dispose so a later LoggedOn event cannot reload pages on
            // a disposed extension.
            UnsubscribeProxy();

            base.Dispose();
        }

        /// <summary>
        /// Reload user options.
        /// </summary>
        private void OnProxyLoggedOn(object sender, LoggedOnEventArgs e)
        {
            // After a new logon the current user may differ, so every owned page reloads to pick
            // up that user's stored values.
            foreach (var optionsPage in OwnedPages.Values)
            {
                optionsPage.Load();
            }
        }

        /// <summary>
        /// Get the user data.
        /// </summary>
        public override string GetXmlData(PersistenceStoreType store)
        {
            // Only the User store is redirected to the signed-in user's XmlData. Other stores, or
            // no signed-in user, fall back to the base storage.
            if (store == PersistenceStoreType.User)
            {
                var user = GetCurrentUser();
                if (user != null)
                {
                    return user.XmlData;
                }
            }
            return base.GetXmlData(store);
        }

        /// <inheritdoc />
        public override void Initialize(IWorkspace workspace)
        {
            // The proxy is only available from an Epsilon workspace. With any other workspace,
            // Proxy stays null and user persistence and the license lookup are skipped.
            if (workspace is Epsilon.Common.Interfaces.Workspace.IWorkspace epsilonWorkspace)
            {
                Proxy = epsilonWorkspace.Proxy;
                SubscribeProxy();
            }
            base.Initialize(workspace);
        }

        /// <summary>
        /// Initialize <see cref="OptionsExtension"/>.
        /// </summary>
        protected override void LoadOptions()
        {
            base.LoadOptions();
            // Base options load first, then user-persisted properties overwrite them, so user
            // values win over base values.
            LoadUser(this, GetCurrentUser());
        }

        /// <summary>
        /// Save current options.
        /// </summary>
        protected override void SaveOptions()
        {
            base.SaveOptions();
            // Base save runs first, then properties marked UserPersistence are also written to the
            // current user. Nothing is written when no user is signed in.
            SaveUser(this, GetCurrentUser());
        }

        /// <summary>
        /// Copies values from the current user into properties of obj marked with
        /// UserPersistenceAttribute. Properties are split by IsXmlData: true reads from the user's
        /// internal configuration by Key, false reads the user property whose name equals Key. Keys
        /// with no match leave the property unchanged.
        /// </summary>
        private static void LoadUser(object obj, IBOUser user)
        {
            if (user == null)
            {
                return;
            }

            var sourceProperties = obj.GetType().GetProperties().ToDictionary(p => p.Name);

            var groups = sourceProperties.Values
                .Select(property => new
                {
                    property,
                    persistence = property.GetCustomAttribute<UserPersistenceAttribute>(true)
                })
                .Where(a => a.persistence != null)
                .GroupBy(
                    a => a.persistence.IsXmlData,
                    a => new
                    {
                        XmlOrUserPropertyName = a.persistence.Key,
                        ObjProperty = a.property
                    });

            // Workaround for Version Compatibility...
            // Even though the option in step 1 is User Data only, one could change it to internal Configuration
            // in the plugin and fix the potential upgrade problem.
            // Latter, if the plugin rolls back to 1), the xml value would be lost locally, however, if changed
            // to false, it would still continue working from the configuration server.
            foreach (var group in groups)
            {
                if (group.Key)
                {
                    // All XML keys of the group are fetched in one call. The user object must
                    // implement IInternalConfigurationAccessor, or the cast throws.
                    IDictionary<string, object> xmlProperties = ((IInternalConfigurationAccessor)user).GetInternalConfigurationProperties(
                        group.Select(e => e.XmlOrUserPropertyName));

                    foreach (var element in group)
                    {
                        if (xmlProperties.TryGetValue(element.XmlOrUserPropertyName, out object propertyValue))
                        {
                            element.ObjProperty.SetValue(obj, propertyValue);
                        }
                    }
                }
                else
                {
                    // Matching is by exact property name. A Key with no user property of that name
                    // is ignored silently.
                    var targetProperties = user.GetType().GetProperties().ToDictionary(p => p.Name);
                    foreach (var element in group)
                    {
                        if (targetProperties.TryGetValue(element.XmlOrUserPropertyName, out PropertyInfo property))
                        {
                            object propertyValue = property.GetValue(user);
                            element.ObjProperty.SetValue(obj, propertyValue);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of LoadUser that writes values of obj back to the current user. It uses the same
        /// IsXmlData split and the same Key matching.
        /// </summary>
        private static void SaveUser(object obj, IBOUser user)
        {
            if (user == null)
            {
                return;
            }

            var sourceProperties = obj.GetType().GetProperties().ToDictionary(p => p.Name);

            var groups = sourceProperties.Values
                .Select(property => new
                {
                    property,
                    persistence = property.GetCustomAttribute<UserPersistenceAttribute>(true)
                })
                .Where(a => a.persistence != null)
                .GroupBy(
                    a => a.persistence.IsXmlData,
                    a => new
                    {
                        XmlOrUserPropertyName = a.persistence.Key,
                        ObjProperty = a.property
                    });

            // Workaround for Version Compatibility...
            // Even though the option in step 1 is User Data only, one could change it to internal Configuration
            // in the plugin and fix the potential upgrade problem.
            // Latter, if the plugin rolls back to 1), the xml value would be lost locally, however, if changed
            // to false, it would still continue working from the configuration server.
            foreach (var group in groups)
            {
                if (group.Key)
                {
                    // ToDictionary throws if two properties share the same Key in the XML group.
                    var target = group.ToDictionary(
                        element => element.XmlOrUserPropertyName,
                        element => element.ObjProperty.GetValue(obj));

                    ((IInternalConfigurationAccessor)user).SetInternalConfigurationProperties(target);
                }
                else
                {
                    // A user property that is missing, or has an incompatible type, is not guarded
                    // here. A type mismatch makes SetValue throw.
                    var targetProperties = user.GetType().GetProperties().ToDictionary(p => p.Name);
                    foreach (var element in group)
                    {
                        if (targetProperties.TryGetValue(element.XmlOrUserPropertyName, out PropertyInfo property))
                        {
                            object propertyValue = element.ObjProperty.GetValue(obj);
                            property.SetValue(user, propertyValue);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when there is no proxy. Callers treat null as "no user", and load and save
        /// become no-ops.
        /// </summary>
        private IBOUser GetCurrentUser()
        {
            IBOUser user = null;

            if (Proxy != null)
            {
                user = Proxy.EntityManager.CurrentUser;
            }

            return user;
        }

        /// <summary>
        /// The subscription only happens when a proxy was set by Initialize. UnsubscribeProxy
        /// relies on the same Proxy instance to detach.
        /// </summary>
        private void SubscribeProxy()
        {
            if (Proxy != null)
            {
                ((ITodoRemoveFromProxy)Proxy).LoggedOn += OnProxyLoggedOn;
            }
        }

        private void UnsubscribeProxy()
        {
            if (Proxy != null)
            {
                ((ITodoRemoveFromProxy)Proxy).LoggedOn -= OnProxyLoggedOn;
            }
        }
    }
}
