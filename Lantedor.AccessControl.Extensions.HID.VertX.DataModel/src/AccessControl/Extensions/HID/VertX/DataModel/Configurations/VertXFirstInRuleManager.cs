using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using Lantedor.AccessControl.Extensions.Interfaces;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Lantedor.Sentinel.DeviceExtension;
using Lantedor.Synergis.Common;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    /// <summary>
    /// Manages the creation of VertX configurations necessary to apply First in rule pattern for Unlock Schedules application.
    /// Vertx 200/300 do not provide a syntax to apply first in rule based on a schedule. This manager utilizes the maintenace rule to allow unlock of doors after activation of the first cardholder during unlock schedule period defined in Synergis.
    /// Usage: "...VertXConfig.Config.ApplyFirstInRuleOnUnlockScheduleOnly";
    /// 0 = Apply first in rule same as in Synergis. Applies only to the schedule and not for every access.
    /// 1(default) = Apply first in rule from Synergis only during unlock schedules. First in rule during schedule for all allowed cardholders.
    /// </summary>
    public class VertXFirstInRuleManager
    {
        /// <summary>
        /// The device extension identifier of the VertX controllers
        /// </summary>
        private const byte VertXDeviceExtensionId = 3;

        /// <summary>
        /// The proxy used to pull entities from the clientside cache
        /// </summary>
        private IDatastoreProxy Proxy { get; set; }

        /// <summary>
        /// The configuration manager built for the VertX extension
        /// </summary>
        private ConfigurationManagerBase ConfigManager { get; set; }

        /// <summary>
        /// Used only to tell cardholder groups from cardholders when flattening supervisors.
        /// </summary>
        private readonly IAccessControlDataModel DataModel;

        /// <summary>
        /// The output descriptor bound to the first in rule manager. This output is used to retrieved the readers on the vertx
        /// </summary>
        private OutputDescriptor OutputDescriptor { get; set; }

        /// <summary>
        /// The guid of the unit for which the first in rule is configured
        /// </summary>
        private Guid GuidUnit { get; set; }

        /// <summary>
        /// Tells whether the configuration was completed without error
        /// </summary>
        public bool IsConfigured { get; set; }

        /// <summary>
        /// The datastructure responsible for keeping track of LogicalIds assignated to configuration component
        /// </summary>
        private VertXIOLinkingUniqueValueProvider VertXuniqueIdProvider => ConfigManager.Extension.VertxUniqueIdProvider;

        /// <summary>
        /// The logical id associated with the first in rule configuration
        /// </summary>
        public UInt32 LogicalId { get; private set; }

        /// <summary>
        /// The compiled first in rule configuration for the vertx
        /// </summary>
        private readonly StringBuilder m_firstInRuleConfiguration;

        /// <summary>
        /// The vertx configuration string of the first in rule
        /// </summary>
        public string VertXFirstInRuleConfigurationString => m_firstInRuleConfiguration.ToString();

        /// <summary>
        /// Initializes an instance of the VertXFirstInRuleManager class
        /// </summary>
        /// <param name="proxy">The proxy used to pull entities from the clientside cache</param>
        /// <param name="configurationManager">The configuration manager built for the VertX extension</param>
        /// <param name="outputDescriptor">The output descriptor bound to the first in rule manager. This output is used to retrieved the readers on the vertx</param>
        /// <param name="dataModel">The data model used to resolve cardholder groups</param>
        public VertXFirstInRuleManager(IDatastoreProxy proxy, ConfigurationManagerBase configurationManager, OutputDescriptor outputDescriptor, IAccessControlDataModel dataModel)
        {
            Proxy = proxy;
            ConfigManager = configurationManager;
            OutputDescriptor = outputDescriptor;
            // With no unit guid this becomes Guid.Empty, and reader lookup then returns nothing,
            // so Configure ends without writing any rule.
            GuidUnit = ConfigManager.Extension.UnitGuid ?? Guid.Empty;
            m_firstInRuleConfiguration = new StringBuilder();
            this.DataModel = dataModel;
        }

        /// <summary>
        /// Configures the first in rule on the maintenance mode rule output
        /// </summary>
        /// <param name="scheduleID">The scheduleID to use in the rule(schedule from the output behavior).</param>
        public void Configure(UInt32 scheduleID)
        {
            // Reset first so a failed or skipped run does not leave the id from an earlier run.
            this.LogicalId = 0;

            try
            {
                // Readers are gathered only from doors whose side 0 lock feedback output matches
                // this manager's output descriptor.
                var readerDevices = this.GetReaderDeviceAssociatedToLock();

                if (readerDevices == null)
                    return;

                var readerDeviceList = readerDevices.ToList();

                if (!readerDeviceList.Any())
                    return;

                // Only the first reader is checked, so the supervisor list and the enable decision
                // come from that reader's door alone. This call can throw a
                // FirstInRuleConfigurationException, which the catch below turns into IsConfigured
                // = false.
                if (!this.IsFirstInRuleForUnlockScheduleEnabled(readerDeviceList[0], out var allowedSupervisors))
                    return;

                var applyOnlyOnUnlockSchedules = VertXConfiguration.Config.ApplyFirstInRuleOnUnlockScheduleOnly;                
                // Each reader overwrites this value, so the last reader's interface id is the one
                // used in the clue and in every rule line.
                byte vertxInterfaceId = 0;
                var hasReader0 = false;
                var hasReader1 = false;

                //Only enable this rule if there is a reader0 or reader1 on the vertx
                foreach (var vertxReader in readerDeviceList)
                {
                    var vertxDeviceExtensionReader = (ReaderDescriptor)DeviceExtensionManager.Instance.GetReader(VertXDeviceExtensionId, vertxReader.XmlData);
                    vertxInterfaceId = vertxDeviceExtensionReader.InterfaceID;

                    if (vertxDeviceExtensionReader.ReaderPosition == 0 && !hasReader0)
                        hasReader0 = true;
                    if (vertxDeviceExtensionReader.ReaderPosition == 1 && !hasReader1)
                        hasReader1 = true;
                }

                // The AllCardholders marker, when present, is the only entry in the list, so
                // checking for it is enough to pick the unfiltered rule form.
                var allowAllCardholders = allowedSupervisors.Contains(Guids.AllCardholders);

                //Generate the configuration id using the logical values
                this.LogicalId = this.VertXuniqueIdProvider.GetId(VertXValues.NormalLogicalValue,
                    $"{vertxInterfaceId}{hasReader0}{hasReader1}SnowDay");

                //Create the configuration for each reader
                if (hasReader0)
                {
                    m_firstInRuleConfiguration.Append(GetReaderConfiguration(0, vertxInterfaceId, allowAllCardholders, allowedSupervisors));
                }

                if (hasReader1)
                {
                    m_firstInRuleConfiguration.Append(GetReaderConfiguration(1, vertxInterfaceId, allowAllCardholders, allowedSupervisors));
                }

                //Configure the schedule to unlock the door after the first accepted cardholder
                if (hasReader0 || hasReader1)
                {
                    //If using the unlock schedule, turn on first person rule always
                    m_firstInRuleConfiguration.Append( $"L({this.LogicalId})=[\\]S({scheduleID})\n");

                    if (applyOnlyOnUnlockSchedules)
                    {
                        //Under every condition, if it is not within the schedule, turn off first person rule
                        m_firstInRuleConfiguration.Append( $"L({this.LogicalId})=![/]S({scheduleID})\n");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a supervisor configuration error, is traced rather than
                // rethrown, and output already appended stays in the builder.
                this.IsConfigured = false;
                ConfigManager.OnTrace("Failed to configure first person in rule. " + ex);
                return;
            }
            // Also reached through the early returns above, so IsConfigured is true even when no
            // rule was written.
            this.IsConfigured = true;
        }

        /// <summary>
        /// Retrieves the first in rule configuration for a given reader.
        /// </summary>
        /// <param name="readerId">The reader id(reader0 or reader1).</param>
        /// <param name="interfaceId">The interface id of the reader</param>
        /// <param name="allCardholdersAllowed">Whether to allow all cardholders as supervisors</param>
        /// <param name="allowedSupervisors">The collection of allowed supervisor guids</param>
        private string GetReaderConfiguration(uint readerId, byte interfaceId, bool allCardholdersAllowed, IEnumerable<Guid> allowedSupervisors)
        {
            // With all cardholders allowed there is no uniqueid filter, and both event codes 20
            // and 21 set the logical value for any badge.
            if (allCardholdersAllowed)
            {
                return
                    $"L({this.LogicalId})=[interfaceid={interfaceId}][reader={readerId}]E(2,20)\n" +
                    $"L({this.LogicalId})=[interfaceid={interfaceId}][reader={readerId}]E(2,21)\n";
            }

            // Starts as null. If no supervisor has a resolvable credential the method returns
            // null, and StringBuilder.Append then adds nothing.
            string configurationString = null;
            var cardholderInfo = allowedSupervisors.SelectMany(GetCardholderAndCredentialInfo);

            foreach (var item in cardholderInfo)
            {
                var usesExtendedGrantTime = item.Item2;
                var uniqueNumericId = item.Item1;
                // A cardholder with extended grant time is matched on event 21; otherwise event 20
                // is used.
                var onValue = usesExtendedGrantTime ? 21 : 20;

                configurationString +=
                    $"L({this.LogicalId})=[interfaceid={interfaceId}][reader={readerId}][uniqueid={uniqueNumericId}]E(2,{onValue})\n";
            }

            return configurationString;
        }

        /// <summary>
        /// Yields one entry per credential that resolves, each paired with its owner's extended
        /// grant flag. An unknown cardholder yields nothing.
        /// </summary>
        private IEnumerable<Tuple<int, bool>> GetCardholderAndCredentialInfo(Guid cardholderId)
        {
            var cardholder = this.Proxy.EntityManager.GetEntity<IBOCardholder>(cardholderId);

            if (cardholder == null)
            {
                return new List<Tuple<int, bool>>();
            }

            var usesExtendedGrantTime = cardholder.UseExtendedGrantTime;

            return cardholder.Credentials
                .Select(credentialId => this.Proxy.EntityManager.GetEntity<IBOCredential>(credentialId))
                .Where(credential => credential != null)
                .Select(credential => Tuple.Create(credential.UniqueNumericId, usesExtendedGrantTime));
        }

        /// <summary>
        /// Determines whether the first in rule for unlock schedues is supposed to be configured for a given reader on a Vertx
        /// </summary>
        /// <param name="device">The vertx reader device</param>
        /// <param name="allowedSupervisors">The list of allowed supervisors</param>
        /// <returns>Whether the first in rule for unlock schedues is supposed to be configured</returns>
        private bool IsFirstInRuleForUnlockScheduleEnabled(IBODevice device, out List<Guid> allowedSupervisors)
        {
            allowedSupervisors = new List<Guid>();

            if (device == null)
                return false;

            if (VertXConfiguration.Config.EnableFirstPersonRule == false)
            {
                return false;
            }

            // Only the first access point of the device is used. This assumes the device has one,
            // and that the access point resolves.
            var accessPoint = this.Proxy.EntityManager.GetEntity<IBOAccessPoint>(device.AccessPoint[0]);

            var boDoor = this.Proxy.EntityManager.GetEntity<IBODoor>(accessPoint.Door);

            if (boDoor == null)
                return false;

            if (boDoor.PerimeterAreas == null || !boDoor.PerimeterAreas.Any())
                return false;

            // Only areas that resolve and have the unlock-schedule first in rule enabled count.
            // This query is lazy and is evaluated by the loop below.
            var perimeterAreas = boDoor.PerimeterAreas.Select(doorArea => this.Proxy.EntityManager.GetEntity<IBOArea>(doorArea)).Where(area => area != null && area.FirstInRuleForUnlockSchedulesEnabled);

            var firstInRulesConfigured = false;
            var maxSupervisorExceeded = false;
            HashSet<Guid> flattened = new HashSet<Guid>();

            foreach (var area in perimeterAreas)
            {
                // Once AllCardholders or the limit is reached, the remaining areas are skipped.
                if (maxSupervisorExceeded)
                {
                    break;
                }

                if (!firstInRulesConfigured)
                {
                    firstInRulesConfigured = true;
                }

                foreach (var supervisor in area.FirstInRuleSupervisors)
                {
                    if (maxSupervisorExceeded)
                    {
                        break;
                    }

                    //If an area has def=all cardholders then we can ignore all improts and exports selections and configure the first in rule to allow access by all cardholders
                    if (supervisor == Guids.AllCardholders)
                    {
                        // AllCardholders replaces any supervisors already gathered, so it is
                        // always the only entry.
                        if (allowedSupervisors.Any())
                        {
                            allowedSupervisors.Clear();
                        }

                        allowedSupervisors.Add(Guids.AllCardholders);
                        // This flag also marks the AllCardholders case, which the check below
                        // exempts from the MaxSupervisorsExceeded exception.
                        maxSupervisorExceeded = true;

                        break;
                    }
                    else
                    {
                        //else flatten all users and cardholder groups to get all users in order to add them only to the reader-level configuration to not waste logical values.
                        FlattenSupervisors(supervisor, flattened);

                        foreach (var supervisorToAdd in flattened)
                        {
                            // The test is strictly greater than, so the list can reach the limit
                            // plus one before the flag is set.
                            if (allowedSupervisors.Count() > VertXConfiguration.Config.VertXFirstInRuleMaxSupervisors)
                            {
                                maxSupervisorExceeded = true;
                                break;
                            }

                            if (!allowedSupervisors.Contains(supervisorToAdd))
                            {
                                allowedSupervisors.Add(supervisorToAdd);
                            }
                        }
                    }
                }
            }

            var anySupervisorConfigured = allowedSupervisors.Any();

            if (firstInRulesConfigured && !anySupervisorConfigured)
            {
                // At least one enabled area exists but it produced no supervisors. The stack trace
                // is used as the exception message.
                throw new FirstInRuleConfigurationException(Environment.StackTrace, FirstInRuleExceptionReasons.NoSupervisorsDefined);
            }

            if (maxSupervisorExceeded && !allowedSupervisors.Contains(Guids.AllCardholders))
            {
                throw new FirstInRuleConfigurationException(Environment.StackTrace, FirstInRuleExceptionReasons.MaxSupervisorsExceeded);
            }

            // False when no perimeter area has the rule enabled, which lets Configure skip quietly
            // without an error.
            return firstInRulesConfigured;
        }

        private void FlattenSupervisors(Guid supervisorId, ICollection<Guid> flattenedSupervisors)
        {
            // Empty member guids are ignored, not added as cardholders.
            if (supervisorId == Guid.Empty)
            {
                return;
            }

            //Not a cardholder group, so it is a cardholder
            if (DataModel.GetCardholderGroup(supervisorId) == null)
            {
                flattenedSupervisors.Add(supervisorId);//Should be cardholder
                return;
            }

            var cardholderGroup = DataModel.GetCardholderGroup(supervisorId);

            if (cardholderGroup == null)
            {
                return;
            }

            foreach (var cardholderOrGroup in cardholderGroup.DirectMembers)
            {
                this.FlattenSupervisors(cardholderOrGroup, flattenedSupervisors);
            }
        }

        /// <summary>
        /// Gets all the reader devices that are affected by a given lock
        /// </summary>
        /// <returns>An enumerable collection of all affected reader devices</returns>
        private IEnumerable<IBODevice> GetReaderDeviceAssociatedToLock()
        {
            var devices = new List<IBODevice>();
            if (GuidUnit == Guid.Empty || Proxy == null)
                return devices;
            var vertxBoardboard = Proxy.EntityManager.GetEntity<IBOAccessControlUnit>(GuidUnit);
            if (vertxBoardboard?.Doors == null)
                return devices;

            foreach (var doorGuid in vertxBoardboard.Doors)
            {
                var door = Proxy.EntityManager.GetEntity<IBODoor>(doorGuid);
                if (door == null)
                    continue;

                foreach (var accessPointGuid in door.Children)
                {
                    var accessPoint = Proxy.EntityManager.GetEntity<IBOAccessPoint>(accessPointGuid);

                    // Only side 0 lock feedback access points with a device are considered, so
                    // each door is matched through one lock.
                    if (accessPoint == null ||
                        accessPoint.AccessPointSide != AccessPointSide.Side0 ||
                        accessPoint.AccessPointType != AccessPointType.LockFeedback ||
                        accessPoint.Device == Guid.Empty)
                        continue;

                    IBODevice lockDevice = Proxy.EntityManager.GetEntity<IBODevice>(accessPoint.Device);

                    if (lockDevice == null)
                        continue;

                    var needTheLock =
                        DeviceExtensionManager.Instance.GetOutput(VertXDeviceExtensionId,
                            lockDevice.XmlData);

                    // The door's readers are included only when its lock output is the output this
                    // manager is bound to.
                    if (needTheLock == null || needTheLock.UniqueID != this.OutputDescriptor.UniqueID)
                        continue;

                    // A door with more than one matching access point adds its readers more than
                    // once.
                    devices.AddRange(GetReaderDescriptors(door));
                }
            }

            return devices;
        }

        private IEnumerable<IBODevice> GetReaderDescriptors(IBOEntity boDoor)
        {
            var readers = new List<IBODevice>();

            foreach (var accessPointGuid in boDoor.Children)
            {
                var accessPoint = Proxy.EntityManager.GetEntity<IBOAccessPoint>(accessPointGuid);

                if (accessPoint == null ||
                    accessPoint.AccessPointType != AccessPointType.CardReader ||
                    accessPoint.Device == Guid.Empty)
                    continue;

                var readerDevice = Proxy.EntityManager.GetEntity<IBODevice>(accessPoint.Device);

                if (readerDevice == null)
                    continue;

                var deviceExtensionReader = DeviceExtensionManager.Instance.GetReader(VertXDeviceExtensionId, readerDevice.XmlData);

                // Readers that are not VertX reader descriptors are skipped, so Configure's cast
                // to ReaderDescriptor holds.
                if (!(deviceExtensionReader is ReaderDescriptor))
                    continue;

                readers.Add(readerDevice);
            }

            return readers;
        }
    }
}
