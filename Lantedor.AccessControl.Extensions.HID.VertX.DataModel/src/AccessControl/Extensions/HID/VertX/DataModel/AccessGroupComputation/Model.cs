using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Sentinel;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.Resources;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.AccessGroupComputation
{
    /// <summary>
    /// Encapsulate all the data needed to perform cardholders' access computation 
    /// </summary>
    public sealed class Model
    {
        #region Members
        /// <summary>
        /// Callback used to signal that the model is still being worked on during long computations.
        /// </summary>
        Action<TimeSpan> KeepAlive;

        /// <summary>
        /// Contains the access group per cardholder configuration's key
        /// </summary>
        readonly Dictionary<string, CardholderGroupAccessLevel> m_dicCardholderGroupAccessLevels = new Dictionary<string, CardholderGroupAccessLevel>();

        /// <summary>
        /// Contains all the valids input/output schedules pair
        /// </summary>
        readonly ConcurrentDictionary<string, ScheduleGroupInfo> m_htScheduleGroupInfo = new ConcurrentDictionary<string, ScheduleGroupInfo>();

        /// <summary>
        /// Holds all the registered elevator guids.
        /// </summary>
        readonly List<Guid> m_lstElevators = new List<Guid>();

        /// <summary>
        /// Contains all the relays group encountered during the computation
        /// </summary>
        readonly List<RelayInfoCollection> m_lstRelayGroups = new List<RelayInfoCollection>();

        /// <summary>
        /// Time, in UTC, when the request was initially formulated
        /// </summary>
        private readonly DateTime m_requestTimeUtc;

        /// <summary>
        /// Used to iterate the unique ids by the requested amount
        /// </summary>
        private readonly ushort m_nAccessGroupIncrement = 1;

        /// <summary>
        /// Delegate that converts an output device to an elevator relay
        /// </summary>
        private readonly TranslateOutputPinToElevatorRelayDelegate m_delOutputPinToElevatorRelay;

        /// <summary>
        /// Delegate that converts a reader's device id to an address specific to the Synergis software's universe
        /// </summary>
        private readonly TranslateDeviceIdDelegate m_delTranslateDeviceId;

        /// <summary>
        /// Time zone that is used by the access points added to this model.
        /// </summary>
        TimeZoneInfo m_timeZone;

        /// <summary>
        /// Counter used to generate the unique id for the access group built by this model 
        /// </summary>
        ushort m_nUniqueCardholderAccessGroupId = 1;

        /// <summary>
        /// Counter used to generate the unique ids for the card credential assignments built by this model 
        /// </summary>
        private uint m_nUniqueCredentialId;

        /// <summary>
        /// Counter used to generate the unique ids for the elevator access groups built by this model
        /// </summary>
        private byte m_nUniqueElevatorAccessGroupId = 1;

        /// <summary>
        /// The masks created from the AutoUnlock schedules and excepted schedules in the elevator entity.
        /// </summary>
        private ScheduleGroupInfo m_oElevatorScheduleGroupInfo;

        #endregion Members

        #region Properties

        /// <summary>
        /// Gets the request time, in UTC
        /// </summary>
        /// <value>Request time, in UTC</value>
        public DateTime RequestTimeUtc
        {
            get { return m_requestTimeUtc; }
        }

        /// <summary>
        /// Gets the access group increment
        /// </summary>
        /// <value>Access group increment</value>
        public uint AccessGroupIncrement
        {
            get { return m_nAccessGroupIncrement; }
        }

        /// <summary>
        /// Gets or sets a flag indicating if the computation was completed or not
        /// </summary>
        public bool Computed { get; set; }

        /// <summary>
        /// Gets the cardholder access group currently in memory, this is not the complete collection if the computation was not finalized
        /// </summary>
        /// <value>The cardholders access level.</value>
        public IEnumerable<CardholderGroupAccessLevel> CardholderAccessLevels
        {
            get { return m_dicCardholderGroupAccessLevels.Values; }
        }

        /// <summary>
        /// Gets the number of elevator currently in memory
        /// </summary>
        /// <value>The elevator count.</value>
        public int ElevatorCount
        {
            get { return m_lstElevators.Count; }
        }

        /// <summary>
        /// Gets and sets the proxy object that can be used to query the database
        /// </summary>
        public IDatastoreProxy Proxy { get; set; }

        /// <summary>
        /// Gets all the relay groups that were registered during the computation. This collections is not complete if the computation was not finalized.
        /// </summary>
        /// <value>The relay groups.</value>
        public IEnumerable<RelayInfoCollection> RelayGroups
        {
            get { return m_lstRelayGroups; }
        }

        /// <summary>
        /// Gets the registered schedule groups that contain at least one positive schedule. This collection is not complete if the computation was not finalized.
        /// </summary>
        /// <value>The schedules groups.</value>
        public IEnumerable ScheduleGroups
        {
            get { return m_htScheduleGroupInfo.Values.Where(scheduleGroup => !scheduleGroup.IsAllNegative); }
        }

        /// <summary>
        /// Gets or sets the time zone used by access point that were added to this model
        /// </summary>
        /// <exception cref="AccessGroupComputationException">Time zone changed</exception>
        public TimeZoneInfo TimeZone
        {
            get { return m_timeZone; }
            set
            {
                // The first assignment fixes the time zone for the rest of the model's life; any
                // later value that is not the very same instance throws, so two access points with
                // equal but separately created zones still conflict. ResetModel is the only way to
                // clear it.
                if (m_timeZone == null)
                    m_timeZone = value;
                else if (!ReferenceEquals(m_timeZone, value))
                    throw new AccessGroupComputationException(TLanguage.GetString(1795));
            }
        }

        /// <summary>
        /// Gets or sets the unit being processed
        /// </summary>
        /// <value>The unit.</value>
        public IBOAccessControlUnit Unit { get; set; }

        /// <summary>
        /// Gets the auto unlock schedules of the last registered elevator
        /// </summary>
        internal ScheduleGroupInfo ElevatorAutoUnlockSchedules
        {
            get { return m_oElevatorScheduleGroupInfo; }
        }
        #endregion Properties

        #region ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="Model"/> class.
        /// </summary>
        /// <param name="requestTimeUtc">Request time, in UTC.</param>
        /// <param name="nAccessGroupIncrement">Access group increment</param>
        /// <param name="oDel1">Converts the device id local to the access control unit to a universe wide unique id.</param>
        /// <param name="oDel2">Converts the local pin to an universe wide id of elevator relay.</param>
        /// <param name="keepAlive">Called to signal that the model is still being worked on.</param>
        public Model(DateTime requestTimeUtc, ushort nAccessGroupIncrement, TranslateDeviceIdDelegate oDel1,
            TranslateOutputPinToElevatorRelayDelegate oDel2, Action<TimeSpan> keepAlive)
        {
            if (oDel1 == null)
                throw new ArgumentNullException("oDel1");
            if (oDel2 == null)
                throw new ArgumentNullException("oDel2");

            m_requestTimeUtc = requestTimeUtc;
            m_nAccessGroupIncrement = nAccessGroupIncrement;
            m_delTranslateDeviceId = oDel1;
            m_delOutputPinToElevatorRelay = oDel2;
            // An increment of zero would hand every access group the same id, so it is forced to
            // one.
            if (m_nAccessGroupIncrement == 0)
                m_nAccessGroupIncrement = 1;

            this.KeepAlive = keepAlive;
        }
        #endregion ctor

        #region Public Methods

        /// <summary>
        /// Registers an elevator and its schedules
        /// </summary>
        /// <param name="guidElevator">Elevator guid</param>
        public void RegisterElevator(Guid guidElevator)
        {
            // Empty and already registered guids are ignored, so registering twice does not
            // rebuild the mask.
            if (!guidElevator.Equals(Guid.Empty) && !m_lstElevators.Contains(guidElevator))
            {
                m_lstElevators.Add(guidElevator);

                var elevator = Proxy.EntityManager.GetEntity<IBOElevator>(guidElevator);
                if (elevator != null)
                {
                    // Build the mask for that elevator
                    m_oElevatorScheduleGroupInfo = new ScheduleGroupInfo();
                    var autoUnlockSchedule = Elevator.GetUnlockingSchedules(Proxy, elevator);
                    var autoUnlockExceptionsSchedule = Elevator.GetUnlockingExceptionSchedules(Proxy, elevator);

                    foreach (var schedule in autoUnlockSchedule)
                        m_oElevatorScheduleGroupInfo.AddSchedule(new ScheduleInfo(schedule, true));
                    foreach (var schedule in autoUnlockExceptionsSchedule)
                        m_oElevatorScheduleGroupInfo.AddSchedule(new ScheduleInfo(schedule, false));
                }
            }
        }

        public void ResetModel()
        {
            // Clears every collection and restarts the counters at their initial values, but keeps
            // the increment, the request time, the delegates and the Proxy.
            Computed = false;
            m_timeZone = null;
            Unit = null;
            m_oElevatorScheduleGroupInfo = null;
            m_dicCardholderGroupAccessLevels.Clear();
            m_htScheduleGroupInfo.Clear();
            m_lstElevators.Clear();
            m_lstRelayGroups.Clear();
            m_nUniqueCredentialId = 0;
            m_nUniqueCardholderAccessGroupId = 1;
            m_nUniqueElevatorAccessGroupId = 1;
        }

        public void AddAnonymousAccessGroup(IEnumerable<Guid> lstAccessRules, DateTime requestTimeUTc)
        {
            IamAlive();
            GetOrCreateAccessLevel(lstAccessRules.ToArray());
        }

        private void IamAlive()
        {
            // KeepAlive is not checked for null in the constructor, so a model built without a
            // callback throws on the first group added.
            KeepAlive(TimeSpan.FromMinutes(10));
        }

        public void AddCardholderAccessGroup(IEnumerable<Guid> lstAccessRules, Guid guidCardholder, DateTime requestTimeUTc)
        {
            IamAlive();
            var cardholdersAccessGroup = GetOrCreateAccessLevel(lstAccessRules.ToArray());
            // The access level is shared by every cardholder whose rule list gives the same key.
            // An empty cardholder guid still creates the level but merges nobody, which is the
            // same as an anonymous group.
            if (cardholdersAccessGroup != null && guidCardholder != Guid.Empty)
                cardholdersAccessGroup.MergeCardholder(guidCardholder);
        }

        /// <summary>
        /// All the access levels used and synchronised must have their group ids computed to be inserted in the drivers.
        /// </summary>
        public void FinalizeComputation()
        {
            // Each level signals it is alive before its groups are computed and passes IamAlive
            // down so long computations keep signalling.
            foreach (var accessLevel in CardholderAccessLevels)
            {
                IamAlive();
                accessLevel.ComputeGroups(IamAlive);
            }
        }

        /// <summary>
        /// Gets the next unique credential id handed by the model.
        /// </summary>
        /// <returns></returns>
        public uint GetNextCredentialId()
        {
            // Pre-increment, so the first id handed out after construction or reset is 1.
            return ++m_nUniqueCredentialId;
        }

        public RelayInfoCollection RegisterRelayGroup(IEnumerable<RelayInfo> lstRelays)
        {
            // The candidate id is one above the counter, and the counter starts at 1, so the first
            // relay group gets id 2.
            var groupId = (byte)(m_nUniqueElevatorAccessGroupId + 1);
            var source = RelayInfoCollection.Build(lstRelays, groupId);
            if (source != null)
            {
                // IndexOf relies on RelayInfoCollection.Equals, which compares relays by content,
                // so a set of relays already registered reuses the existing group and its id, and
                // the candidate id is dropped.
                var index = m_lstRelayGroups.IndexOf(source);
                if (index != -1)
                    source = m_lstRelayGroups[index];
                else
                {
                    // Only a new group consumes an id. Once the counter reaches 255 the next new
                    // group would overflow the byte, so capacity is reported instead.
                    if (m_nUniqueElevatorAccessGroupId == byte.MaxValue)
                        throw new CapacityException("ElevatorGroups");
                    m_lstRelayGroups.Add(source);
                    ++m_nUniqueElevatorAccessGroupId;
                }
            }
            return source;
        }

        /// <summary>
        /// Registers a schedule group under its key, unless a group with the same key was already registered.
        /// </summary>
        /// <param name="oTargetScheduleGroupInfo">Schedule group generated from the rules</param>
        /// <returns>The registered schedule group having the same key.</returns>
        public ScheduleGroupInfo RegisterScheduleGroup(ScheduleGroupInfo oTargetScheduleGroupInfo)
        {
            ScheduleGroupInfo retVal;

            // Groups are matched by Key alone, so a group equal in content to one already stored
            // comes back as the stored instance and the argument is thrown away. Callers must use
            // the returned object.
            if (!m_htScheduleGroupInfo.TryGetValue(oTargetScheduleGroupInfo.Key, out retVal))
            {
                m_htScheduleGroupInfo[oTargetScheduleGroupInfo.Key] = oTargetScheduleGroupInfo;
                retVal = oTargetScheduleGroupInfo;
            }

            return retVal;
        }

        /// <summary>
        /// Converts the device id from the reader to an address specific to the Synergis software's universe
        /// </summary>
        /// <param name="reader">The reader to convert into a device Id</param>
        /// <returns>Device Id in the Synergis software's universe</returns>
        public uint TranslateDeviceId(IReader reader)
        {
            return m_delTranslateDeviceId(reader);
        }

        public RelayInfo TranslateOutputPinToElevatorRelay(IBODevice boOutput)
        {
            return m_delOutputPinToElevatorRelay(boOutput);
        }
        #endregion Public Methods

        #region Non Public Methods
        public JitInsertionData GetJitInsertionData()
        {
            return new JitInsertionData(m_nAccessGroupIncrement, m_nUniqueCardholderAccessGroupId,
                m_nUniqueElevatorAccessGroupId, m_dicCardholderGroupAccessLevels.Values);
        }

        #region Access Levels
        /// <summary>
        /// Levels are keyed by CardholderGroupAccessLevel.GenerateKey, so the same rules supplied
        /// again map to the existing level and no new id is consumed.
        /// </summary>
        private CardholderGroupAccessLevel GetOrCreateAccessLevel(IEnumerable<Guid> lstAccessRules)
        {
            var key = CardholderGroupAccessLevel.GenerateKey(lstAccessRules);
            CardholderGroupAccessLevel cardholdersAccessGroup;
            if (!m_dicCardholderGroupAccessLevels.TryGetValue(key, out cardholdersAccessGroup))
            {
                cardholdersAccessGroup = CreateNewAccessLevel(lstAccessRules, key);
                m_dicCardholderGroupAccessLevels[key] = cardholdersAccessGroup;
            }
            return cardholdersAccessGroup;
        }

        private CardholderGroupAccessLevel CreateNewAccessLevel(IEnumerable<Guid> lstAccessRules, string key)
        {
            var cardholdersAccessGroup = new CardholderGroupAccessLevel(lstAccessRules, m_nAccessGroupIncrement, this, key);
            cardholdersAccessGroup.UniqueId = m_nUniqueCardholderAccessGroupId;

            // Each new group takes the current id and the counter moves on by the increment. With
            // an increment of 10 the ids are 1, 11, 21, and so on; the check throws before the
            // counter would pass 65535, so the id handed out is always within a ushort.
            if (m_nUniqueCardholderAccessGroupId + m_nAccessGroupIncrement > UInt16.MaxValue)
                throw new CapacityException("AccessGroups");
            m_nUniqueCardholderAccessGroupId += m_nAccessGroupIncrement;
            return cardholdersAccessGroup;
        }

        public CardholderGroupAccessLevel TryGetCardholdersAccessGroup(Guid cardholderGuid)
        {
            // This is a linear scan over every level, and it returns the first level that applies
            // to the cardholder.
            return m_dicCardholderGroupAccessLevels.Values.FirstOrDefault(group => group.AppliesToCardholder(cardholderGuid));
        }

        #endregion Access Levels
        #endregion Non Public Methods
    }
}
