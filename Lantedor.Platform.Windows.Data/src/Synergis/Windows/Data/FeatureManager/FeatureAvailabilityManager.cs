/*
 * Keeps one process-wide table of feature ids, each with an availability flag, and answers
 * availability questions about ids, role types, event types and reflected members. The table is
 * seeded by reflection over the constants in FeaturesGuid and ComponentsGuid. It is then overlaid
 * with XML from a local FeaturesAvailability.xml next to the assembly, or else from the system
 * configuration in the datastore. Initialize must run first: it wires the proxy's logon and logoff
 * events, and each logon reloads the table on a worker thread and raises AvailabilityChanged on
 * the UI dispatcher. All reads and writes of the table go through s_featuresLock, and HasChanged
 * decides whether Save actually writes anything.
 */
namespace Lantedor.Synergis.Windows.Data.FeatureManager
{
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Platform.Common;
    using Lantedor.Platform.Interfaces.Components;
    using Lantedor.Platform.Windows.Data;
    using Lantedor.Sentinel.Common.Config;
    using Lantedor.Sentinel.Common.Config.Define;
    using Lantedor.Serialization;
    using Lantedor.Synergis.Common.Config;
    using Lantedor.Synergis.Common.Config.Enumerations;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.XmlBusinessObjects.SystemConfig;
    using Lantedor.Synergis.Routables.Events;
    using Lantedor.Synergis.Windows.Data.CommandLine;
    using Lantedor.Synergis.Windows.Data.Fields;
    using Lantedor.Threading;
    using Lantedor.Windows.Data.Diagnostics;
    using Lantedor.Windows.Forms;
    using Lantedor.Workspace;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Xml;
    using System.Xml.Serialization;
    using Condition = Lantedor.Sentinel.Common.Interfaces.Conditions.Condition;
    using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

    public sealed class FeatureAvailabilityManager
    {
        /// <summary>
        /// File name looked up in the directory of the executing assembly; if that file exists, it
        /// takes precedence over the database for both loading and saving.
        /// </summary>
        private const string ConfigurationFile = "FeaturesAvailability.xml";

        /// <summary>
        /// Guards m_features and the load/save sequence. Monitor locks are reentrant, so
        /// LoadFeatures can hold it while calling InitializeFeatures and DeserializeFeatures, which
        /// take it again on the same thread.
        /// </summary>
        private static readonly object s_featuresLock = new object();
        private static readonly object s_instanceLockObject = new object();
        /// <summary>
        /// Stays null when the assembly directory cannot be resolved; File.Exists(null) returns
        /// false, so IsLocalSave is then false and the file path is never used.
        /// </summary>
        private readonly string m_localFile;

        private static FeatureAvailabilityManager s_instance;
        /// <summary>
        /// Feature id to FeatureItem. Entries are only added or changed, never removed, so a reload
        /// merges into what is already there.
        /// </summary>
        private readonly Dictionary<Guid, FeatureItem> m_features = new Dictionary<Guid, FeatureItem>();
        /// <summary>
        /// Per-feature callbacks consulted by IsFeatureFlagFiltered; a registered callback
        /// returning false makes that feature unavailable regardless of its stored flag.
        /// </summary>
        private readonly Dictionary<Guid, Func<bool>> m_dynamicEvaluators = new Dictionary<Guid, Func<bool>>();

        private readonly FeaturesAvailabilityHelper m_featuresAvailabilityHelper = new FeaturesAvailabilityHelper();
        /// <summary>
        /// Makes InitializeFeatures run its reflection scan only once per logon session;
        /// OnProxyLoggedOff clears it.
        /// </summary>
        private bool m_staticFeaturesLoaded;

        /// <summary>
        /// Computes the two compact-mode flags once per process. IsSecurityCenterCompactFlag is
        /// true when the application mode is Server, with Native assumed when there is no
        /// PlatformApplication. IsSecurityCenterCompact additionally requires that the process name
        /// is not "configtool", so in that tool the flag can be true while the property is false.
        /// </summary>
        static FeatureAvailabilityManager()
        {
            ApplicationMode AppModeNonCompac = ApplicationMode.Native;
            var app = PlatformApplication.Current;

            if (app != null)
            {
                AppModeNonCompac = app.Mode.Mode;
            }
            bool isConfigTool = Process.GetCurrentProcess().ProcessName.ToLowerInvariant() == "configtool";
            bool IsSCCompactFlag = AppModeNonCompac == ApplicationMode.Server;
            IsSecurityCenterCompactFlag = IsSCCompactFlag;
            IsSecurityCenterCompact = IsSecurityCenterCompactFlag && !isConfigTool;
        }

        private FeatureAvailabilityManager()
        {
            // CodeBase is a URI, so it is converted to a local path before the directory is taken.
            string assemblyPath = System.IO.Path.GetDirectoryName(new System.Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            if (!string.IsNullOrEmpty(assemblyPath))
            {
                this.m_localFile = System.IO.Path.Combine(assemblyPath, ConfigurationFile);
            }
            else
            {
                ApplicationDiagnostic.Trace("Unable to find current directory");
            }
        }

        public event EventHandler AvailabilityChanged;

        public static FeatureAvailabilityManager Instance
        {
            get
            {
                lock (s_instanceLockObject)
                {
                    // Lazy creation inside the lock, so concurrent first callers share one
                    // instance; every later access still takes the lock.
                    return s_instance ?? (s_instance = new FeatureAvailabilityManager());
                }
            }
        }

        public bool HasChanged { get; private set; }

        public static bool IsSecurityCenterCompact { get; private set; }

        public static bool IsSecurityCenterCompactFlag { get; private set; }

        public bool IsLocalSave
        {
            // Checked on every access, so creating or deleting the file at run time switches
            // between file and database storage.
            get { return File.Exists(this.m_localFile); }
        }

        private IDatastoreProxy Proxy { get; set; }

        private IWorkspace Workspace { get; set; }

        /// <summary>
        /// Raises the <see cref="AvailabilityChanged"/> event.
        /// </summary>
        private void OnAvailabilityChanged()
        {
            // Without a WPF Application or dispatcher, for example in a non-UI host, the event is
            // silently not raised.
            var uiApp = Application.Current;
            if (uiApp == null)
            {
                return;
            }

            var dispatcher = uiApp.Dispatcher;
            if (dispatcher == null)
            {
                return;
            }

            dispatcher.SafeBeginInvoke(() =>
            {
                // The handler list is read inside the queued delegate, so subscribers present when
                // the dispatcher runs it are the ones notified, not those present when it was
                // queued.
                var availabilityChanged = AvailabilityChanged;
                if (availabilityChanged == null)
                {
                    return;
                }

                availabilityChanged.Raise(this, EventArgs.Empty);
            });
        }

        private void OnProxyBeforeLoggedOn(object sender, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.LoggedOnEventArgs e)
        {
            // We run asynchronously here, because LoadFeatures (through IsSecurityCenterCompact) triggers reloading system config variables, which will result in an event being fired from the proxy.
            // If we did it synchronously, the event handler for that event would also be executed synchronously, and inside OnProxyBeforeLoggedOn.
            // The event handler in PlatformApplication expects this event function to execute first, before transferring the variables
            DispatcherThreadPool.Default.Run(new Task(() => LoadFeatures()));
        }

        /// <summary>
        /// Clearing the flag lets the next InitializeFeatures rescan the constants. Existing
        /// entries survive because the scan skips ids already present.
        /// </summary>
        private void OnProxyLoggedOff(object sender, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.LoggedOffEventArgs e)
        {
            this.m_staticFeaturesLoaded = false;
        }

        public bool AreManyProductsAvailable()
        {
            // True when any one of the three ids is available. This differs from IsAvailable with
            // several ids, which requires all of them.
            return this.IsAvailable("5fda8299-48d2-413b-98da-f93c07964ddb") ||
                   this.IsAvailable("3b68e4de-4e4e-406f-9212-41f340717a6a") ||
                   this.IsAvailable("64436af5-fefd-42f4-a618-9d6c8c564d99");
        }

        /// <summary>
        /// Ids that are not in the table are ignored without error. HasChanged is set even when the
        /// new value equals the old one, so the next save writes.
        /// </summary>
        public void ChangeAvailability(Guid guid, bool isAvailable)
        {
            lock (s_featuresLock)
            {
                FeatureItem item;
                if (!this.m_features.TryGetValue(guid, out item))
                {
                    return;
                }

                item.IsAvailable = isAvailable;
                this.HasChanged = true;
            }
        }

        public void ChangeAvailability(string guid, bool isAvailable)
        {
            // new Guid(string) throws FormatException on text that is not a GUID, unlike the
            // string overload of IsAvailable, which returns false.
            this.ChangeAvailability(new Guid(guid), isAvailable);
        }

        /// <summary>
        /// Determines whether the specified field is available, based on the associated <see cref="Common.Interfaces.Fields.DefaultFields"/>.
        /// </summary>
        /// <param name="field">Target <see cref="Field"/>.</param>
        /// <returns>True if the field is available.</returns>
        public bool IsAvailable(Field field)
        {
            // Matches by name: a Field whose Name equals a public static field of DefaultFields is
            // judged by the attributes on that field through IsAvailable(MemberInfo).
            var defaultFieldsType = typeof(Common.Interfaces.Fields.DefaultFields);
            var defaultFieldsFieldInfo = defaultFieldsType.GetField(field.Name, BindingFlags.Static | BindingFlags.Public);
            if (defaultFieldsFieldInfo == null)
            {
                // The field is not declared inside the default fields. Assume it can always be used.
                return true;
            }

            return this.IsAvailable(defaultFieldsFieldInfo);
        }

        /// <summary>
        /// Maps each listed role type to the feature id that gates it. Any role type not listed is
        /// treated as visible.
        /// </summary>
        public bool CheckRoleVisibility(Guid roleType)
        {
            if (roleType == RoleGuids.LicensePlateManagement)
            {
                return IsAvailable("64436af5-fefd-42f4-a618-9d6c8c564d99");
            }
            if (roleType == RoleGuids.LicensePlateMatcher)
            {

                // This role needs both the matcher feature flag and the same feature id that gates
                // LicensePlateManagement.
                return Lantedor.Platform.Common.LicensePlateManagementFeatureFlags.MatcherRole.Instance.IsMatcherRoleEnabled && IsAvailable("64436af5-fefd-42f4-a618-9d6c8c564d99");
            }
            if (roleType == RoleGuids.OmnicastFederation
                || roleType == RoleGuids.Archiver
                || roleType == RoleGuids.AuxiliaryArchiver
                || roleType == RoleGuids.StreamManagement
                || roleType == RoleGuids.MediaGateway
                || roleType == RoleGuids.MediaProcessor
                || roleType == RoleGuids.BwcManager)
            {
                return IsAvailable("5fda8299-48d2-413b-98da-f93c07964ddb");
            }
            if (roleType == RoleGuids.AccessManager)
            {
                return IsAvailable("3b68e4de-4e4e-406f-9212-41f340717a6a");
            }
            if (roleType == RoleGuids.IntrusionDetection)
            {
                return IsAvailable("9fa21823-d7a7-4926-960c-1e43dce203cb");
            }
            if (roleType == RoleGuids.SharingManager)
            {
                return IsAvailable("{6968CAA7-8308-4756-BC0F-194DC50A32E9}");
            }
            if (roleType == RoleGuids.Plugin)
            {
                return IsAvailable("{530F4c04-df40-45e1-914b-0ecc5eec2d9f}");
            }
            if (roleType == RoleGuids.ZoneManager)
            {
                return IsAvailable("{1E2C278E-CFD0-4984-AA42-B4F3691D01C5}");
            }
            if (roleType == RoleGuids.ActiveDirectory)
            {
                return IsAvailable("{1b31b31e-a4a0-4491-aa7d-e0f0b4425d37}");
            }
            if (roleType == RoleGuids.MapManagement)
            {
                return IsAvailable("{68D558A3-0B14-489B-BCBD-18AE2109E344}");
            }
            if (roleType == RoleGuids.MobileRole)
            {
                return IsAvailable("{70D1C2F8-A54E-4f9d-98BC-5CC7FA95B654}");
            }
            if (roleType == RoleGuids.IncidentManagement)
            {
                return IsAvailable("{1C28DE04-AB8C-4C10-814D-CDA5F2D10345}");
            }
            if (roleType == RoleGuids.HealthMonitoring)
            {
                return IsAvailable("{4F06BDC4-160F-453b-AAED-195156E2A85E}");
            }
            if (roleType == RoleGuids.ReverseTunnelClient)
            {
                return IsAvailable("{BB7AF45D-CBF9-4725-A693-59C59235D691}");
            }
            if (roleType == RoleGuids.ReverseTunnelServer)
            {
                return IsAvailable("{117F3E9F-C39E-42F5-99CC-DDBDC4AF7AAB}");
            }
            if (roleType == RoleGuids.IngestionRole)
            {
                return IsAvailable("{1585ED20-5733-4759-B4D5-8A8EFA8861B6}");
            }
            if (roleType == RoleGuids.AutomationRole)
            {
                return IsAvailable("{C02F138A-B353-4678-85FF-6F65AC2F9776}");
            }
            if (roleType == RoleGuids.AutomationManager)
            {
                return IsAvailable("{9306D5EF-4D9B-4793-AE34-14DDEE308286}");
            }

            return true;
        }

        /// <summary>
        /// Initializes the manager with the specified workspace.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        public void Initialize(IWorkspace workspace)
        {
            // The workspace's proxy is kept for later database access. If it is null, no logon
            // handler is attached and LoadFeatures is never triggered by logon.
            this.Workspace = workspace;
            this.Proxy = workspace.Proxy;
            if (this.Proxy != null)
            {
                this.Proxy.BeforeLoggedOn += this.OnProxyBeforeLoggedOn;
                this.Proxy.LoggedOff += this.OnProxyLoggedOff;
            }

            this.m_featuresAvailabilityHelper.Initialize(workspace);

            // Only the file is read here; the database path is taken later, when the proxy raises
            // BeforeLoggedOn.
            if (this.IsLocalSave)
            {
                this.LoadFromFile();
            }
        }

        /// <summary>
        /// Initializes the features.
        /// </summary>
        public void InitializeFeatures()
        {
            lock (s_featuresLock)
            {
                if (this.m_staticFeaturesLoaded)
                {
                    return;
                }

                // Only compile-time constants (IsLiteral) are read, so static readonly fields of
                // FeaturesGuid are not picked up.
                var features = typeof(Sentinel.Common.Config.FeaturesGuid).GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.IsLiteral);
                foreach (var field in features)
                {
                    var defaultValue = true;
                    // The default is true unless the constant carries exactly one
                    // DefaultValueAttribute whose value is a bool. Two such attributes, or a
                    // non-bool value, leave it true.
                    var attributes = field.GetCustomAttributes(typeof(DefaultValueAttribute), false);
                    if (attributes.Count() == 1)
                    {
                        var defaultValueAttribute = attributes[0] as DefaultValueAttribute;
                        if (defaultValueAttribute != null && defaultValueAttribute.Value is bool)
                        {
                            defaultValue = (bool)defaultValueAttribute.Value;
                        }
                    }

                    var guidstring = field.GetValue(null) as string;
                    Guid guid;
                    // Constants that are empty, not parseable as a GUID, equal to Guid.Empty, or
                    // already in the table are skipped. An earlier entry, including one loaded
                    // from XML, therefore keeps its current flag.
                    if (!string.IsNullOrEmpty(guidstring) && Guid.TryParse(guidstring, out guid))
                    {
                        if (guid != Guid.Empty && !this.m_features.ContainsKey(guid))
                        {
                            this.m_features.Add(guid, new FeatureItem(guid, defaultValue));
                        }
                    }
                }

                // Runs after the FeaturesGuid scan, so a component id that also appears there
                // keeps the FeaturesGuid default rather than true.
                this.LoadComponentsAsFeatures();

                this.m_staticFeaturesLoaded = true;
                // Marks the seeded table as unsaved, so the next SaveToFile or SaveToDatabase
                // writes it out.
                this.HasChanged = true;
            }
        }

        /// <summary>
        /// Determines if a feature is available
        /// </summary>
        /// <param name="enum">The enum.</param>
        /// <returns>True if available</returns>
        public bool IsAvailable(Enum @enum)
        {
            // Delegates to the IsAvailable extension method on the enum value.
            return @enum.IsAvailable();
        }

        /// <summary>
        /// Determines if a feature is available.
        /// </summary>
        /// <param name="features">The feature id.</param>
        /// <returns>True if available</returns>
        public bool IsAvailable(params Guid[] features)
        {
            // An empty list returns true. The first failing id stops the loop, so later ids are
            // not evaluated.
            lock (s_featuresLock)
            {
                foreach (Guid feature in features)
                {
                    if (!this.IsFeatureAvailable(feature))
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Gets the first feature of the list that is not available.
        /// </summary>
        /// <param name="features">The features</param>
        /// <returns>A guid that is not available in the list of GUIds otherwise Guid.empty</returns>
        public Guid GetUnavailableFeature(params Guid[] features)
        {
            // Returns Guid.Empty both when every id passes and when the list is empty.
            lock (s_featuresLock)
            {
                foreach (Guid feature in features)
                {
                    if (!this.IsFeatureAvailable(feature))
                    {
                        return feature;
                    }
                }

                return Guid.Empty;
            }
        }

        /// <summary>
        /// Determines if an event is available
        /// </summary>
        /// <param name="eventTypeData">The eventTypeData</param>
        /// <returns>True if available</returns>
        public bool IsAvailable(EventTypeData eventTypeData)
        {
            // An event is available only if its type passes and, when EventBuilder finds a subtype
            // enum value, that subtype passes too.
            var isEnabled = eventTypeData.EventType.IsAvailable();
            var subtype = EventBuilder.GetSubtypeEnumValue(eventTypeData);
            if (subtype != null)
            {
                isEnabled &= subtype.IsAvailable();
            }
            return isEnabled;
        }

        /// <summary>
        /// Determines if the feature flag has been activated for this event.
        /// </summary>
        /// <param name="eventTypeData">The eventTypeData</param>
        /// <returns>True if the feature flag is active</returns>
        public bool IsFeatureFlagEnabled(EventTypeData eventTypeData)
        {
            var isEnabled = eventTypeData.EventType.IsFeatureFlagEnabled();
            var subtype = EventBuilder.GetSubtypeEnumValue(eventTypeData);
            if (subtype != null)
            {
                isEnabled &= subtype.IsFeatureFlagEnabled();
            }
            return isEnabled;
        }

        /// <summary>
        /// Determines if the feature flag has been activated for this member.
        /// </summary>
        /// <param name="attribute">The AssociatedFeatureFlagAttribute</param>
        /// <returns>True if the feature flag is active</returns>
        public bool IsFeatureFlagEnabled(Lantedor.FeatureManagement.AssociatedFeatureFlagAttribute attribute)
        {
            // Every path except a successful query of the proxy's FeatureFlagManager returns true.
            // That includes an empty key, no proxy or manager, and any exception thrown by the
            // query.
            if (!string.IsNullOrEmpty(attribute.FeatureFlagKey))
            {
                try
                {
                    if (this.Proxy?.FeatureFlagManager != null)
                    {
                        return attribute.IsFeatureEnabled(this.Proxy.FeatureFlagManager.IsFeatureEnabled(attribute));
                    }
                }
                catch (Exception) { }
            }
            return true;
        }

        /// <summary>
        /// Determines if a feature is available.
        /// </summary>
        /// <param name="features">The feature guid as string</param>
        /// <returns>True if available</returns>
        public bool IsAvailable(params string[] features)
        {
            // Each string is parsed with Guid.TryParse, which accepts forms with or without
            // braces. A single unparseable string makes the whole call false. Each parsed id takes
            // the lock separately, through the Guid overload.
            foreach (string feature in features)
            {
                Guid guid;
                if (Guid.TryParse(feature, out guid))
                {
                    if (!this.IsAvailable(guid))
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Determines if the member is available given the attributes <see cref="FeatureAvailabilityAttribute"/>
        /// and the <see cref="FeatureManagement.AssociatedFeatureFlagAttribute"/> associated with this member.
        /// </summary>
        /// <param name="memberInfo">The member information.</param>
        /// <returns>True if the field is available.</returns>
        public bool IsAvailable(MemberInfo memberInfo)
        {
            var isFeaturesAvailable = true;
            var isFeatureFlagAvailable = true;

            // Attributes are read with inherit true. Within each kind, one passing attribute is
            // enough, and both kinds must pass. Example: two FeatureAvailabilityAttribute entries
            // where only the second is available make the feature side true, but one
            // AssociatedFeatureFlagAttribute whose flag is off makes the result false. A member
            // with no attributes of either kind is available.
            var featureAttributes = memberInfo.GetCustomAttributes(typeof(FeatureAvailabilityAttribute), true);
            if (featureAttributes.Any())
            {
                isFeaturesAvailable = false;
                foreach (FeatureAvailabilityAttribute featureAvailabilityAttribute in featureAttributes)
                {
                    if (this.IsAvailable(featureAvailabilityAttribute.Features))
                    {
                        isFeaturesAvailable = true;
                        break;
                    }
                }
            }
            var featureFlagAttributes = memberInfo.GetCustomAttributes(typeof(FeatureManagement.AssociatedFeatureFlagAttribute), true);
            if (featureFlagAttributes.Any())
            {
                isFeatureFlagAvailable = false;
                foreach (Lantedor.FeatureManagement.AssociatedFeatureFlagAttribute associatedFeatureFlagAttribute in featureFlagAttributes)
                {
                    if (this.IsFeatureFlagEnabled(associatedFeatureFlagAttribute))
                    {
                        isFeatureFlagAvailable = true;
                        break;
                    }
                }
            }

            return isFeaturesAvailable && isFeatureFlagAvailable;
        }

        /// <summary>
        /// Returns true when the feature is allowed through. One id is answered directly by the
        /// workstation-based access rights flag and is never looked up among the registered
        /// evaluators.
        /// </summary>
        public bool IsFeatureFlagFiltered(Guid featureGuid)
        {
            var featureId = featureGuid;
            if (featureId == new Guid("76D96D56-E691-4484-9C03-FEBD327E2E7D"))
            {
                return Platform.Common.PlatformFeatureFlags.AccessRightsFlags.Instance.WorkstationBasedAccessRightsEnabled;
            }

            // Only the registered evaluator map is consulted; the flag stored in m_features plays
            // no part here.
            if (!this.m_dynamicEvaluators.TryGetValue(featureGuid, out var evaluator))
            {
                // if there's no registered evaluator. We have to return something. Assume the feature can be enabled.
                return true;
            }

            return evaluator();
        }

        public void RegisterEvaluator(Guid featureGuid, Func<bool> evaluator)
        {
            // Remove then Add replaces any evaluator already registered for the same id instead of
            // throwing on a duplicate key.
            this.m_dynamicEvaluators.Remove(featureGuid);
            this.m_dynamicEvaluators.Add(featureGuid, evaluator);
        }

        /// <summary>
        /// Resets the availability of all features.
        /// </summary>
        public void Reset()
        {
            // Only queues LoadFeatures on the thread pool and returns at once. Callers learn of
            // completion through AvailabilityChanged.
            DispatcherThreadPool.Default.Run(new Task(() => LoadFeatures()));
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        public void Save()
        {
            // AvailabilityChanged is raised even when SaveFeatures writes nothing, for example
            // because HasChanged is false.
            this.SaveFeatures();

            this.OnAvailabilityChanged();
        }

        internal FeatureItem GetFeature(Guid guid)
        {
            // Guarantees the constant-based entries exist before lookup. The result is null for an
            // id that is not in the table.
            this.InitializeFeatures();

            lock (s_featuresLock)
            {
                FeatureItem feature;
                this.m_features.TryGetValue(guid, out feature);

                return feature;
            }
        }

        internal FeatureItem GetFeature(string guid)
        {
            return this.GetFeature(new Guid(guid));
        }

        private void LoadComponentsAsFeatures()
        {
            var componentDescriptions = typeof(ComponentsGuid).GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.IsLiteral);
            foreach (var compField in componentDescriptions)
            {
                var guidstring = compField.GetValue(null) as string;
                Guid guid;
                if (!string.IsNullOrEmpty(guidstring) && Guid.TryParse(guidstring, out guid))
                {
                    if (guid != Guid.Empty && !this.m_features.ContainsKey(guid))
                    {
                        this.m_features.Add(guid, new FeatureItem(guid, true));
                    }
                }
            }
        }

        /// <summary>
        /// Deserializes the features.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <returns>True if stream is not empty.</returns>
        private bool DeserializeFeatures(Stream stream)
        {
            lock (s_featuresLock)
            {
                // Returns true when the XML lists at least one feature. LoadFromFile's caller
                // treats false as no usable data.
                var haveFeatures = false;
                var hasNewFeatures = false;

                using (var reader = new XmlTextReader(stream))
                {
                    // With no resolver, the reader does not fetch external DTDs or entities that
                    // the XML refers to.
                    reader.XmlResolver = null;
                    var serializer = new XmlSerializer(typeof(FeaturesXml));
                    var featuresXml = serializer.Deserialize(reader) as FeaturesXml;
                    if (featuresXml != null)
                    {
                        var features = featuresXml.Features;
                        if (features.Count > 0)
                        {
                            haveFeatures = true;
                        }

                        // HasChanged is overwritten with whether the counts differ, replacing any
                        // earlier value. Example: 40 entries in memory and 38 in the XML give
                        // HasChanged true, so the next save writes all 40 back.
                        if (features.Count != this.m_features.Count)
                        {
                            hasNewFeatures = true;
                        }

                        foreach (var feature in features)
                        {
                            FeatureItem existingFeature;
                            // Known ids only take the stored IsAvailable. Unknown ids are added as
                            // the deserialized FeatureItem objects themselves.
                            if (this.m_features.TryGetValue(feature.Id, out existingFeature))
                            {
                                existingFeature.IsAvailable = feature.IsAvailable;
                            }
                            else
                            {
                                this.m_features.Add(feature.Id, feature);
                            }
                        }
                    }
                }

                this.HasChanged = hasNewFeatures;

                return haveFeatures;
            }
        }

        private void DeserializeFromXml(string xml)
        {
            try
            {
                var array = Encoding.UTF8.GetBytes(xml);
                using (var memoryStream = new MemoryStream(array))
                {
                    this.DeserializeFeatures(memoryStream);
                }
            }
            catch (Exception e)
            {
                // Any parse failure falls back to InitializeFeatures. That does nothing if the
                // constants were already loaded this session, so the table then keeps its current
                // contents.
                ApplicationDiagnostic.Trace("Unable to load FeatureAvailability. Reinitializing...", e);

                this.InitializeFeatures();
            }
        }

        /// <summary>
        /// Loads the features.
        /// </summary>
        private void LoadFeatures()
        {
            // Source order: constant defaults first, then the local file if it exists, and the
            // database only when the file gave no data.
            var haveData = false;
            lock (s_featuresLock)
            {
                // Load defaults.
                this.InitializeFeatures();

                // Load from local file if exists.
                if (this.IsLocalSave)
                {
                    // An unreadable or empty file is rewritten from the defaults. After that the
                    // database is not consulted, because haveData is forced true.
                    haveData = this.LoadFromFile();
                    if (haveData == false)
                    {
                        this.InitializeFeatures();
                        this.HasChanged = true;

                        this.SaveToFile();
                        haveData = true;
                    }
                }

                // Load from database or override the local file.
                if (!haveData)
                {
                    this.LoadFromDatabase();
                }

                // Proxy is set only by Initialize, so this path relies on Initialize having been
                // called with a workspace that has a proxy.
                var systemConfiguration = this.Proxy.EntityManager.SystemConfiguration;
                if (systemConfiguration != null)
                {
                    var items = systemConfiguration.GetSystemConfigElements(SystemConfigurationType.InitialConfiguration);
                    var isAppliance = false;
                    var app = Application.Current as WorkspaceApplication;
                    if (app != null)
                    {
                        var args = app.Parameters as DefaultCommandLineArguments;
                        if (args != null)
                        {
                            isAppliance = args.Appliance.GetValueOrDefault();
                        }
                    }

                    // Precedence for the appliance feature: the Appliance command-line argument
                    // when true, else the initial configuration when exactly one element exists,
                    // else false. Zero or several elements count as false.
                    if (isAppliance == true)
                    {
                        // Source CLI
                        this.ChangeAvailability("10402F15-FA8C-4274-B81E-515B393A04FE", true);
                    }
                    else if (items.Count == 1)
                    {
                        // Source Initial Configuration
                        var initConfig = InitialConfigurationXml.Deserialize((CompressedStringContainer)items[0].Data);
                        this.ChangeAvailability("10402F15-FA8C-4274-B81E-515B393A04FE", initConfig.IsAppliance);
                    }
                    else
                    {
                        this.ChangeAvailability("10402F15-FA8C-4274-B81E-515B393A04FE", false);
                    }
                }
                else
                {
                    this.ChangeAvailability("10402F15-FA8C-4274-B81E-515B393A04FE", false);
                }

                // Applied last on every load, so stored XML can never override the compact-mode
                // flag computed in the static constructor.
                this.ChangeAvailability("6DB1DA6C-ACBD-4429-AEBE-B5E2A2E02DC8", IsSecurityCenterCompact);

                // Still inside the lock, but the event itself is only queued to the dispatcher, so
                // handlers run later, outside this lock.
                this.OnAvailabilityChanged();
            }
        }

        /// <summary>
        /// Loads from database.
        /// </summary>
        private void LoadFromDatabase()
        {
            var systemConfiguration = this.Proxy.EntityManager.SystemConfiguration;
            if (systemConfiguration != null)
            {
                var items = systemConfiguration.GetSystemConfigElements(SystemConfigurationType.Features);
                // An empty store seeds the defaults and marks them unsaved, so the next database
                // save creates the element. Only the first element's Data is read when several
                // exist.
                if (items.Count == 0)
                {
                    this.InitializeFeatures();
                    this.HasChanged = true;
                    return;
                }

                this.DeserializeFromXml(items[0].Data);
            }
        }

        /// <summary>
        /// Loads from file.
        /// </summary>
        private bool LoadFromFile()
        {
            // False when the file is missing, lists no features, or fails to open or parse.
            // Exceptions are traced, not rethrown.
            var haveFeatures = false;

            try
            {
                if (this.IsLocalSave)
                {
                    using (var fileStream = new FileStream(this.m_localFile, FileMode.Open, FileAccess.Read))
                    {
                        haveFeatures = this.DeserializeFeatures(fileStream);
                    }
                }
            }
            catch (Exception e)
            {
                ApplicationDiagnostic.Trace("Unable to load FeatureAvailability from file", e);
                haveFeatures = false;
            }

            return haveFeatures;
        }

        /// <summary>
        /// Saves the features.
        /// </summary>
        private void SaveFeatures()
        {
            // An existing local file takes precedence, and the database is not written in that
            // case.
            if (this.IsLocalSave)
            {
                this.SaveToFile();
                return;
            }

            this.SaveToDatabase();
        }

        /// <summary>
        /// Saves to database.
        /// </summary>
        private void SaveToDatabase()
        {
            // Nothing is written without a system configuration, without pending changes, or
            // unless the current user holds the GeneralSettingsFeatures privilege somewhere. The
            // comparison with true counts a null proxy as not granted.
            var systemConfiguration = this.Proxy?.EntityManager.SystemConfiguration;
            if (systemConfiguration == null)
            {
                return;
            }

            if (!this.HasChanged)
            {
                return;
            }

            if (this.Proxy?.SecurityTokenManager.IsPrivilegeGrantedAnywhereToCurrentUser(Privilege.GeneralSettingsFeatures) != true)
            {
                return;
            }

            try
            {
                var featuresXmlStr = this.SerializeFeatures();
                // The features element is always written under the same fixed id, so each save
                // replaces the previous XML instead of adding another element.
                systemConfiguration.AddOrUpdateSystemConfigElement(SystemConfigurationType.Features, new Guid("{859EB7DB-2301-4fe8-991B-0FB1DB342374}"), Guid.Empty, featuresXmlStr, -1);
                this.Proxy.EntityManager.SafeUpdateDS();

                // HasChanged is cleared only after both the element update and SafeUpdateDS
                // return. A failure leaves it set, so a later Save tries again.
                this.HasChanged = false;
            }
            catch (Exception e)
            {
                ApplicationDiagnostic.Trace("Unable to save FeaturesAvailability to database", e);
            }
        }

        /// <summary>
        /// Saves to file.
        /// </summary>
        private void SaveToFile()
        {
            try
            {
                // Skipped when nothing changed. A failed write is traced and leaves HasChanged
                // true.
                if (this.HasChanged)
                {
                    File.WriteAllText(this.m_localFile, this.SerializeFeatures());
                    this.HasChanged = false;
                }
            }
            catch (Exception e)
            {
                ApplicationDiagnostic.Trace("Unable to save FeaturesAvailability to file", e);
            }
        }

        /// <summary>
        /// Serializes the features.
        /// </summary>
        private string SerializeFeatures()
        {
            // The table is copied into a FeaturesXml under the lock, so the XML is a consistent
            // snapshot even while another thread calls ChangeAvailability.
            lock (s_featuresLock)
            {
                var featuresXml = new FeaturesXml();

                foreach (var feature in this.m_features)
                {
                    featuresXml.Features.Add(feature.Value);
                }

                return XmlHelpers.Serialize(featuresXml);
            }
        }

        /// <summary>
        /// Both the flag filter, which includes any registered evaluator, and
        /// m_featuresAvailabilityHelper.CheckAvailability must accept the id. The filter runs
        /// first, and its false short-circuits the helper.
        /// </summary>
        private bool IsFeatureAvailable(Guid feature)
        {
            if (!this.IsFeatureFlagFiltered(feature))
            {
                return false;
            }

            if (!this.m_featuresAvailabilityHelper.CheckAvailability(feature))
            {
                return false;
            }

            return true;
        }
    }
}
