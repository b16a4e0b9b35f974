/*
 * Builds and parses the elevator configuration file text for a unit. The file holds a reader
 * header line (reader ID, relay timeout, internal ID, off state), one line per elevator group
 * listing an access group's relays on one interface, and, on firmware that supports it, floor
 * unlock schedule lines. Analyze fills the fields and group list from the file.
 * OverwriteElevatorGroups and AddElevatorGroup rebuild groups from the model's relay groups, and
 * SetFloorUnlockSchedules prepares schedule lines from datastore entities. ToString chooses
 * between the two output layouts by the firmware version reported by the configuration manager.
 * Changes mark the file dirty, and saving through the overload with an out flag queues the listed
 * gateway tasks for restart only when the upload happened.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension;

using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.AccessGroupComputation;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Workflows;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    public sealed class Elevator : ConfigurationFileBase
    {
        /// <summary>
        /// The newer layout with "r", "o" and schedule lines is used from this version up. The
        /// comparison uses all four Version parts, so the build and revision numbers count.
        /// </summary>
        private static readonly Version MinimumVersionForUnlockScheduleSupport = new Version(3, 4, 0, 1180);

        /// <summary>
        /// One group line: an access group ID, an internal ID, an interface ID and the relays on
        /// that interface. Two groups are equal when their group and interface IDs match,
        /// regardless of internal ID or relays.
        /// </summary>
        public sealed class ElevatorGroup
        {
            #region Private fields

            private List<uint> m_lstRelayIds = new List<uint>();

            private int m_nGroupId = 0;
            private int m_nInterfaceId = 0;
            private int m_nInternalId = 0;

            #endregion Private fields

            #region Public properties

            public int GroupId
            {
                get
                {
                    return m_nGroupId;
                }
            }

            public int InterfaceId
            {
                get
                {
                    return m_nInterfaceId;
                }
            }

            public int InternalId
            {
                get
                {
                    return m_nInternalId;
                }
            }

            public int RelayCount
            {
                get
                {
                    return m_lstRelayIds.Count;
                }
            }

            #endregion Public properties

            #region Private constructors

            private ElevatorGroup()
            {
            }

            #endregion Private constructors

            #region Public methods

            /// <summary>
            /// Creates a new instance of ElevatorGroup
            /// -- static method
            /// </summary>
            public static ElevatorGroup BuildElevatorGroup(uint nGroupId, ushort nInternalId, uint nInterfaceId)
            {
                // The uint arguments are cast to int, and the ushort internal ID widens directly.
                // The new group starts with no relays.
                return new ElevatorGroup()
                {
                    m_nGroupId = (int) nGroupId,
                    m_nInternalId = nInternalId,
                    m_nInterfaceId = (int) nInterfaceId,
                };
            }

            /// <summary>
            /// Creates a new instance of ElevatorGroup based on a configuration string
            /// -- static method
            /// </summary>
            public static ElevatorGroup BuildElevatorGroup(string sLine)
            {
                ElevatorGroup oElevatorGroup = null;
                if (sLine != null)
                {
                    // Splits on spaces only, unlike the header line in Analyze, which also splits
                    // on tabs. At least four tokens are needed: group, internal ID, interface ID
                    // and one more token.
                    string[] aTokens = sLine.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                    if (aTokens.Length >= 4)
                    {
                        try
                        {
                            // A non-numeric group, internal or interface token throws here and is
                            // swallowed by the empty catch, so the method returns null. Relay
                            // tokens that fail to parse are skipped instead, so "1 1 1 x" yields a
                            // group with no relays.
                            int nGroupId = int.Parse(aTokens[0]);
                            int nInternalId = int.Parse(aTokens[1]);
                            int nInterfaceId = int.Parse(aTokens[2]);

                            List<uint> lstRelayIds = new List<uint>();

                            for (int index = 3; index < aTokens.Length; index++)
                            {
                                uint nRelayId = 0;
                                if (uint.TryParse(aTokens[index], out nRelayId))
                                {
                                    lstRelayIds.Add(nRelayId);
                                }
                            }

                            oElevatorGroup = new ElevatorGroup();

                            oElevatorGroup.m_nGroupId = nGroupId;
                            oElevatorGroup.m_nInternalId = nInternalId;
                            oElevatorGroup.m_nInterfaceId = nInterfaceId;
                            oElevatorGroup.m_lstRelayIds.AddRange(lstRelayIds);
                        }
                        catch
                        {
                        }
                    }
                }
                return oElevatorGroup;
            }

            public static int GetKey( uint nGroupId, uint nInterfaceId, uint nInternalId)
            {
                // Packs three IDs into one key. For example, group 3, interface 2 and internal 1
                // give 30000 + 200 + 1 = 30201. Keys stay distinct only while the interface and
                // internal IDs are below 100.
                return ((int) nGroupId * 10000) + ((int) nInterfaceId * 100) + (int) nInternalId;
            }

            public void AddRelay(uint nRelayId)
            {
                // Relays are kept unique, with a linear search for each add.
                if (m_lstRelayIds.Contains(nRelayId) == false)
                {
                    m_lstRelayIds.Add(nRelayId);
                }
            }


            public override bool Equals(object obj)
            {
                ElevatorGroup oElevatorGroup = obj as ElevatorGroup;
                if (oElevatorGroup == null)
                {
                    return false;
                }

                return m_nGroupId == oElevatorGroup.m_nGroupId &&
                       m_nInterfaceId == oElevatorGroup.m_nInterfaceId;
            }

            public override int GetHashCode()
            {
                // Uses the same two fields as Equals, so equal groups always share a hash code.
                return (m_nGroupId * 100) + m_nInterfaceId;
            }

            /// <summary>
            /// Returns the ElevatorGroup as a string for the configuration file
            /// </summary>
            public string ToString(ushort readerId)
            {
                // A group with no relays renders as an empty string and so is left out of the
                // file. A readerId of 0 gives "group internal interface relays…", and any other
                // value adds an "o" prefix and the reader ID. For example, group 5, reader 2,
                // internal 1, interface 0 and relays {4, 3} give "o 5 2 1 0 3 4 \n".
                if (m_lstRelayIds.Count > 0)
                {
                    StringBuilder sbGroup = new StringBuilder();

                    if (readerId == 0)
                    {
                        sbGroup.AppendFormat("{0} {1} {2} ", m_nGroupId, m_nInternalId, m_nInterfaceId);
                    }
                    else
                    {
                        sbGroup.AppendFormat("o {0} {1} {2} {3} ", m_nGroupId, readerId, m_nInternalId, m_nInterfaceId);
                    }

                    // Sorts the stored list in place, so rendering also changes the relay order
                    // kept in the group.
                    m_lstRelayIds.Sort();

                    foreach (uint nRelayId in m_lstRelayIds)
                    {
                        sbGroup.AppendFormat("{0} ", nRelayId);
                    }

                    sbGroup.Append("\n");

                    return sbGroup.ToString();
                }

                return string.Empty;
            }

            /// <summary>
            /// Returns the ElevatorGroup as a string for the configuration file
            /// </summary>
            public override string ToString()
            {
                // Reader ID 0 selects the layout without the "o" prefix, which the older file
                // format uses.
                return this.ToString(0);
            }

            #endregion Public methods
        }

        /// <summary>
        /// Analyze and AddElevatorGroup append to this list, while OverwriteElevatorGroups clears
        /// it first.
        /// </summary>
        private readonly List<ElevatorGroup> m_lstElevatorGroups = new List<ElevatorGroup>();

        /// <summary>
        /// Ready-made "s" lines written after the schedule header. This is reset on every
        /// SetFloorUnlockSchedules call and stays empty on firmware that is too old.
        /// </summary>
        private string m_floorUnlockSchedules = string.Empty;

        /// <summary>
        /// Read from the third header token by Analyze and written only in the older layout's
        /// header line. Groups built from the model take the configuration manager's internal ID
        /// instead.
        /// </summary>
        private ushort m_nInternalId = 1;

        public const int DefaultRelayTimeout = 30;

        /// <summary>
        /// Gateway tasks queued for restart after a successful upload of this file.
        /// </summary>
        private static readonly GatewayTask[] s_usedByTasks = new GatewayTask[]
        {
            GatewayTask.UnitConfiguration,
            GatewayTask.Download,
            GatewayTask.UpdateMapping,
            GatewayTask.CredentialRefresh
        };

        #region Public properties

        public override ConfigurationFile ConfigurationFileType
        {
            get
            {
                return ConfigurationFile.Elevator;
            }
        }

        public ushort InternalId
        {
            get
            {
                return m_nInternalId;
            }
            set
            {
                if (m_nInternalId != value)
                {
                    m_nInternalId = value;
                    // Goes through the IsDirty setter, which only stores the flag.
                    this.IsDirty = true;
                }
            }
        }

        public override bool IsDirty
        {
            get
            {
                // While Skip is set the file always reports itself as dirty, whatever the stored
                // flag says.
                return this.Skip || this.m_fIsDirty;
            }
            protected set
            {
                this.m_fIsDirty = value;
            }
        }

        public bool IsFreeAccessOnOutputNormal
        {
            get
            {
                // Any nonzero off state read from a file counts as true; the setter stores only 1
                // or 0 and does not mark the file dirty.
                return m_nOffState != 0;
            }
            set
            {
                m_nOffState = (ushort)(value ? 1 : 0);
            }
        }

        public override bool IsValid
        {
            get
            {
                // Always true, so Analyze always reports success.
                return true;
            }
        }

        public ushort ReaderId
        {
            get
            {
                return this.m_nReaderId;
            }
            set
            {
                if (this.m_nReaderId != value)
                {
                    this.m_nReaderId = value;
                    // Writes the flag directly, which has the same effect as the IsDirty setter.
                    this.m_fIsDirty = true;
                }
            }
        }

        public int RelayTimeout
        {
            get
            {
                return m_nRelayTimeout;
            }
            set
            {
                if (m_nRelayTimeout != value)
                {
                    m_nRelayTimeout = value;
                    this.m_fIsDirty = true;
                }
            }
        }
        #endregion Public properties

        #region Private fields

        private bool m_fIsDirty = false;
        private ushort m_nOffState = 0;
        private ushort m_nReaderId = 0;

        private int m_nRelayTimeout = DefaultRelayTimeout;
        #endregion Private fields

        #region Public constructors

        public Elevator( ConfigurationManagerBase oConfigManager ) : base( oConfigManager )
        {
        }

        #endregion Public constructors

        #region Public methods

        public static bool SupportsUnlockSchedules(Version currentVersion)
        {
            return currentVersion >= MinimumVersionForUnlockScheduleSupport;
        }

        /// <summary>
        /// Overwrite the existing ElevatorGroups with new one
        /// </summary>
        public void OverwriteElevatorGroups(IDatastoreProxy oProxy, Model oModel)
        {
            // The internal ID comes from the configuration manager, not from this file's
            // InternalId property.
            m_lstElevatorGroups.Clear();
            ushort nInternalId = this.ConfigManager.InternalIdConfig.Id;
            // Keyed by GetKey, so every relay for the same access group and interface ends up in
            // one group. For example, relays 4 and 5 on interface 2 for group 3 produce one line
            // with both relays.
            Hashtable htGroups = new Hashtable();

            foreach (RelayInfoCollection relInfoCol in oModel.RelayGroups)
            {
                foreach (ElevatorRelayInfo relInfo in relInfoCol)
                {
                    int nKey = ElevatorGroup.GetKey((uint)relInfoCol.ElevatorAccessGroupId, (uint)relInfo.InterfaceId, (uint)nInternalId);
                    ElevatorGroup oGroup = htGroups[nKey] as ElevatorGroup;

                    if (oGroup == null)
                    {
                        oGroup = ElevatorGroup.BuildElevatorGroup((uint)relInfoCol.ElevatorAccessGroupId, nInternalId, (uint)relInfo.InterfaceId);

                        if (oGroup == null)
                            continue;

                        htGroups.Add(nKey, oGroup);
                    }

                    oGroup.AddRelay(relInfo.RelayId);
                }
            }

            // Hashtable enumeration order is not defined, so group lines may appear in a different
            // order from the model's relay groups.
            foreach (ElevatorGroup oGroup in htGroups.Values)
            {
                this.m_lstElevatorGroups.Add(oGroup);
            }

            // Marked dirty unconditionally, even when the rebuilt list matches the old one.
            this.IsDirty = true;
        }

        /// <summary>
        /// Adds a new ElevatorGroup to the Elevator Driver
        /// </summary>
        public void AddElevatorGroup(IDatastoreProxy oProxy, Model oModel, CardholderGroupAccessLevel oCGAL)
        {
            // An access group ID of 0 adds nothing and leaves the dirty flag unchanged.
            if (oCGAL.ElevatorAccessGroupId != 0)
            {
                ushort nInternalId = this.ConfigManager.InternalIdConfig.Id;
                // The merge table is local, so relays are combined only within this call; groups
                // already in the list are not consulted.
                Hashtable htGroups = new Hashtable();

                foreach (RelayInfoCollection relInfoCol in oModel.RelayGroups)
                {
                    if (relInfoCol.ElevatorAccessGroupId == oCGAL.ElevatorAccessGroupId)
                    {
                        foreach (ElevatorRelayInfo relInfo in relInfoCol)
                        {
                            int nKey = ElevatorGroup.GetKey((uint)relInfoCol.ElevatorAccessGroupId, (uint)relInfo.InterfaceId, (uint)nInternalId);
                            ElevatorGroup oGroup = htGroups[nKey] as ElevatorGroup;

                            if (oGroup == null)
                            {
                                oGroup = ElevatorGroup.BuildElevatorGroup((uint)relInfoCol.ElevatorAccessGroupId, nInternalId, (uint)relInfo.InterfaceId);

                                if (oGroup == null)
                                    continue;

                                htGroups.Add(nKey, oGroup);
                            }

                            oGroup.AddRelay(relInfo.RelayId);
                        }
                    }
                }

                foreach (ElevatorGroup oGroup in htGroups.Values)
                {
                    this.m_lstElevatorGroups.Add(oGroup);
                }

                this.IsDirty = true;
            }
        }
        /// <summary>
        /// Returns a string representation of the ElevatorDriver
        /// </summary>
        public override string ToString()
        {
            // Asks the configuration manager for the firmware version on every call, so the layout
            // follows the unit's current firmware.
            if (SupportsUnlockSchedules(this.ConfigManager.GetFirmwareVersion()))
            {
                return this.UnlockScheduleSupportFormat();
            }

            return this.PreUnlockScheduleSupportFormat();
        }

        private string UnlockScheduleSupportFormat()
        {
            // Header lines start with "#", so Analyze drops them when the file is read back.
            const string header = @"# ConfigType RdrID Timeout(sec) ElevType OffState PollDelay(ms)";

            // Only the reader ID, relay timeout and off state vary; the other two fields are
            // written as the fixed values 1 and 10.
            const string rdrEntryFormat = @"r {0} {1} 1 {2} 10";

            const string grpEntryHeader = @"# ConfigType grpid RdrID IID IF relay1 relay2 ...";

            const string schedEntryHeader = @"# ConfigType schid IID IF relay1 relay2 ...";

            StringBuilder sb = new StringBuilder();
            sb.Append(header + "\n");

            // For example, reader 2, timeout 30 and off state 0 give "r 2 30 1 0 10".
            sb.AppendFormat(rdrEntryFormat + "\n", this.m_nReaderId, this.m_nRelayTimeout, this.m_nOffState);
            sb.Append("\n" + grpEntryHeader + "\n");
            foreach (ElevatorGroup oGroup in this.m_lstElevatorGroups)
            {
                // Passing the reader ID makes each group line carry the "o" prefix when the reader
                // ID is nonzero.
                sb.Append(oGroup.ToString(this.m_nReaderId));
            }

            // The schedule header is written even when there are no schedule lines.
            sb.Append("\n" + schedEntryHeader + "\n");
            if (!string.IsNullOrEmpty(this.m_floorUnlockSchedules))
            {
                sb.Append(this.m_floorUnlockSchedules);
            }

            return sb.ToString();
        }

        private string PreUnlockScheduleSupportFormat()
        {
            // Older layout: reader ID, relay timeout, internal ID, off state and a fixed 10. For
            // example, this gives "2 30 1 0 10".
            const string format = @"{0} {1} {2} {3} 10";

            StringBuilder sb = new StringBuilder();

            sb.AppendFormat(format + "\n", this.m_nReaderId, this.m_nRelayTimeout, this.m_nInternalId, this.m_nOffState);

            foreach (ElevatorGroup oGroup in this.m_lstElevatorGroups)
            {
                sb.Append(oGroup.ToString());
            }

            return sb.ToString();
        }

        public override bool SaveConfig(ISet<GatewayTask> tasksToBeRestarted)
        {
            // This base overload always throws; saving must go through the overload that reports
            // whether the file was uploaded.
            throw new Exception("SHOULD USE METHOD WITH out bool uploadedToVertX");
        }

        public bool SaveConfig(ISet<GatewayTask> tasksToBeRestarted, out bool uploadedToVertX)
        {
            // Set before the Skip check so the out value is defined on every path.
            uploadedToVertX = false;

            if (this.Skip)
            {
                // A skipped file reports success without saving or queuing tasks.
                return true;
            }

            if (this.SaveConfigBase(out uploadedToVertX))
            {
                if (uploadedToVertX) //Tasks need to to be restarted only if we uploaded the configuration to Vertx
                {
                    AddToListOfTaskToBeRestarted(tasksToBeRestarted, s_usedByTasks);
                }

                return true;
            }

            return false;
        }
        #endregion Public methods

        #region Protected methods

        /// <summary>
        /// Resets the dirty flag, then drops lines that start with "#" after trimming; blank lines
        /// are kept. The first remaining line is read as the header, split on spaces or tabs. Every
        /// later line is parsed as a group, and lines that fail to parse are dropped.
        /// </summary>
        protected override bool Analyze(string[] aStrings)
        {
            this.IsDirty = false;

            List<string> lstLines = new List<string>();

            foreach (string line in aStrings)
            {
                string sLine = line.Trim();

                if (!sLine.StartsWith("#"))
                {
                    lstLines.Add(sLine);
                }
            }

            if (lstLines.Count > 0)
            {
                string[] aTokens = lstLines[0].Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);

                if (aTokens.Length > 2)
                {
                    // A failed TryParse sets its out argument to 0, so a bad token overwrites the
                    // field with 0 rather than leaving it unchanged.
                    ushort.TryParse(aTokens[0], out m_nReaderId);
                    int.TryParse(aTokens[1], out m_nRelayTimeout);
                    ushort.TryParse(aTokens[2], out m_nInternalId);
                    ushort.TryParse(aTokens[3], out m_nOffState);
                }
            }

            if (lstLines.Count > 1)
            {
                for (int nIndex = 1; nIndex < lstLines.Count; nIndex++)
                {
                    ElevatorGroup oGroup = ElevatorGroup.BuildElevatorGroup(lstLines[nIndex]);
                    if (oGroup != null)
                    {
                        m_lstElevatorGroups.Add(oGroup);
                    }
                }
            }
            return this.IsValid;
        }

        /// <summary>
        /// Collects distinct schedule GUIDs from the elevator-type child access points, in order of
        /// first appearance. An access point with no unlocking coverages contributes
        /// AlwaysSchedule. GUIDs that do not resolve to a schedule entity are skipped.
        /// </summary>
        public static List<Guid> GetUnlockingSchedules(IDatastoreProxy proxy, IBOElevator boElevator)
        {
            var schedules = new List<Guid>();

            foreach (var childUid in boElevator.Children)
            {
                var accessPoint = proxy.EntityManager.GetEntity<IBOAccessPoint>(childUid);
                if (accessPoint == null)
                {
                    continue;
                }

                if (accessPoint.AccessPointType != Synergis.Common.Enumerations.AccessPointType.Elevator)
                {
                    continue;
                }

                var unlockingCoverages = new List<Guid>(accessPoint.UnlockingCoverages);
                if (unlockingCoverages.Count == 0)
                {
                    unlockingCoverages.Add(Guids.AlwaysSchedule);
                }

                foreach (var scheduleUid in unlockingCoverages)
                {
                    var schedule = proxy.EntityManager.GetEntity<IBOSchedule>(scheduleUid);
                    if (schedule == null)
                    {
                        continue;
                    }

                    if (!schedules.Contains(scheduleUid))
                    {
                        schedules.Add(scheduleUid);
                    }
                }
            }

            return schedules;
        }

        public static List<Guid> GetUnlockingExceptionSchedules(IDatastoreProxy proxy, IBOElevator boElevator)
        {
            var schedules = new List<Guid>();

            foreach (var childUid in boElevator.Children)
            {
                var accessPoint = proxy.EntityManager.GetEntity<IBOAccessPoint>(childUid);
                if (accessPoint == null)
                {
                    continue;
                }

                if (accessPoint.AccessPointType != Synergis.Common.Enumerations.AccessPointType.Elevator)
                {
                    continue;
                }


                var unlockingCoverages = new List<Guid>(accessPoint.UnlockingExceptionsCoverages);
                // AlwaysSchedule is added only when the access point has neither exception
                // coverages nor unlocking coverages.
                if (unlockingCoverages.Count == 0 && accessPoint.UnlockingCoverages.Count == 0)
                {
                    unlockingCoverages.Add(Guids.AlwaysSchedule);
                }

                foreach (var scheduleUid in unlockingCoverages)
                {
                    var schedule = proxy.EntityManager.GetEntity<IBOSchedule>(scheduleUid);
                    if (schedule == null)
                    {
                        continue;
                    }

                    if (!schedules.Contains(scheduleUid))
                    {
                        schedules.Add(scheduleUid);
                    }
                }
            }

            return schedules;
        }

        // FirmwareVersion 3.4.1180+
        public void SetFloorUnlockSchedules(IDatastoreProxy proxy,
            IBOElevator boElevator,
            Dictionary<Guid,HashSet<uint>> floorsUnlockSchedule)
        {
            // Cleared first, so older firmware and every early exit leave no schedule lines.
            m_floorUnlockSchedules = string.Empty;

            if (!SupportsUnlockSchedules(this.ConfigManager.GetFirmwareVersion()))
            {
                return;
            }

            var scheduleSb = new StringBuilder();

            foreach (var childUid in boElevator.Children)
            {
                var accessPoint = proxy.EntityManager.GetEntity<IBOAccessPoint>(childUid);
                if (accessPoint == null)
                {
                    continue;
                }

                if (accessPoint.AccessPointType != Synergis.Common.Enumerations.AccessPointType.Elevator)
                {
                    continue;
                }

                // The elevator access point's OutputAccessPoint is resolved to find the relay, and
                // the relay's Device gives the device whose XML describes the output.
                var relay = proxy.EntityManager.GetEntity<IBOAccessPoint>(accessPoint.OutputAccessPoint);
                if (relay == null)
                {
                    continue;
                }

                var device = proxy.EntityManager.GetEntity<IBODevice>(relay.Device);
                if (device == null)
                {
                    continue;
                }

                HashSet<uint> floors = null;
                // The dictionary is keyed by the elevator access point's EntityGuid; access points
                // without an entry produce no line.
                if (!floorsUnlockSchedule.TryGetValue(accessPoint.EntityGuid, out floors))
                {
                    continue;
                }

                var outputDescriptor = DeviceExtensionManager.Instance.GetOutput((byte)3, device.XmlData) as OutputDescriptor;

                // Uses the same FunctionCode + 1 rule as the lock index in DoorHelper.
                uint functionCode = (uint) (outputDescriptor.FunctionCode + 1);

                // Only the first floor from the set is written, in HashSet enumeration order. For
                // example, floor 7, interface 2 and function code 0 give "s 7 1 2 1".
                var floorIndex = floors.First();
                scheduleSb.AppendFormat("s {0} 1 {1} {2}\n", floorIndex, outputDescriptor.InterfaceID, functionCode);
            }

            m_floorUnlockSchedules = scheduleSb.ToString();
        }

        #endregion Protected methods
    }
}
