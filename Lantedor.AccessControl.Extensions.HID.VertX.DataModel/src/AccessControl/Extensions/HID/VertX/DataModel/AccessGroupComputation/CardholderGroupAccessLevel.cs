extern alias DirectoryProxy;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.Interfaces.CustomFields;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GsirVertXDM = Lantedor.AccessControl.Extensions.HID.VertX.DataModel.AccessGroupComputation.Model;
using SortingOption = Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Queries.SortingOption;
using CustomFieldHelper = Lantedor.Platform.Common.Core.CustomFields.CustomFieldHelper;
using PrefetchHelper = DirectoryProxy::Lantedor.Directory.Proxy.Helpers.PrefetchHelper;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.AccessGroupComputation
{
    /// <summary>
    /// CardholderGroupAccessLevel contains the unique ghost access rule and the list of cardholders(guid) that it belongs to.
    /// </summary>
    public class CardholderGroupAccessLevel : IComparable<CardholderGroupAccessLevel>
    {
        #region Private Variables

        /// <summary>
        /// The number of access group ids assigned to this CGAL instance during JIT insertion
        /// </summary>
        private readonly uint m_accessGroupIncrementStep;

        /// <summary>
        /// Wrapper access control unit
        /// </summary>
        private readonly IBOAccessControlUnit m_boUnit;

        /// <summary>
        /// Determine if the m_lstAccessRules is already sorted
        /// </summary>
        private bool m_fSorted;

        /// <summary>
        /// The schedule groups related to the readers to which the current Ghost Access Rule applies
        /// </summary>
        private readonly ConcurrentDictionary<uint, ScheduleGroupInfo> m_dicScheduleGroups = new ConcurrentDictionary<uint, ScheduleGroupInfo>();

        /// <summary>
        /// The list of guids representing the Access rules that compose the current Ghost Access Rule
        /// </summary>
        private readonly Guid[] m_lstAccessRules;

        /// <summary>
        /// List of cardholder guids that have the current ghost access rule assigned.
        /// </summary>
        private HashSet<Guid> m_cardholders = new HashSet<Guid>();

        /// <summary>
        /// The unique group id
        /// </summary>
        private ushort m_nUniqueId;

        /// <summary>
        /// The model
        /// </summary>
        private readonly GsirVertXDM m_oModel;

        /// <summary>
        /// The directory proxy
        /// </summary>
        private readonly IDatastoreProxy m_oProxy;

        /// <summary>
        /// Output relays for elevator floors on this unit, keyed by the relay key, that this group
        /// may use.
        /// </summary>
        private readonly ConcurrentDictionary<string, RelayInfo> m_relays = new ConcurrentDictionary<string, RelayInfo>();

        /// <summary>
        /// Relays denied by a negative Always schedule; once a key is here it never reaches
        /// m_relays, so denial wins over any grant in any rule order.
        /// </summary>
        private readonly ConcurrentDictionary<string, RelayInfo> m_relaysToIgnore = new ConcurrentDictionary<string, RelayInfo>();

        /// <summary>
        /// One schedule group shared by every elevator relay of this instance; it is stored under
        /// the cabin reader id by RegisterElevatorSchedules.
        /// </summary>
        private readonly ScheduleGroupInfo m_oElevatorScheduleInfo = new ScheduleGroupInfo();

        /// <summary>
        /// Sort key to improve performance.
        /// </summary>
        private string m_sKey;

        /// <summary>
        /// Stores the value of the DM even after the list of guids is removed.
        /// </summary>
        private int m_nAccessGroupIdsUsed = 0;
        #endregion

        /// <summary>
        /// List of access group id guids
        /// </summary>
        public IEnumerable<uint> AccessGroupIds
        {
            get
            {
                // Yields a run of consecutive ids starting at UniqueId, capped by both the
                // increment step and the used count, e.g. UniqueId 40, step 4, used 2 gives 40 and
                // 41.
                uint nOffset = 0;
                while( (nOffset < m_accessGroupIncrementStep) && (nOffset < m_nAccessGroupIdsUsed))
                {
                    
                    // UniqueId is a ushort widened to uint here, so the sum cannot wrap even near
                    // 65535.
                    yield return UniqueId + nOffset;

                    ++nOffset;
                }
            }
        }

        /// <summary>
        /// Stays null until ComputeGroups registers the relays; ElevatorAccessGroupId then reports
        /// 0.
        /// </summary>
        private RelayInfoCollection m_oElevatorAccessGroupId = null;

        /// <summary>
        /// Kept apart from the cardholder set so the id count survives PartialDispose.
        /// </summary>
        public int AccessGroupIdsUsed
        {
            get { return m_nAccessGroupIdsUsed; }
            set { m_nAccessGroupIdsUsed = value; }
        }

        #region Public Properties
        /// <summary>
        /// The cardholders guids that this CGAL instance applies to
        /// </summary>
        public IEnumerable<Guid> Cardholders
        {
            get
            {
                // Throws after PartialDispose because the set is then null.
                foreach(var c in m_cardholders)
                {
                    yield return c;
                }
            }
        }

        /// <summary>
        /// Access group id of elevators
        /// </summary>
        public byte ElevatorAccessGroupId
        {
            get
            {
                // No elevator relay group was computed, so 0 stands for no elevator access group.
                if( m_oElevatorAccessGroupId is null)
                {
                    return 0;
                }
                return m_oElevatorAccessGroupId.ElevatorAccessGroupId;
            }
        }

        /// <summary>
        /// Unique id for the current cardholder group access level that is used to compute the AccessGroupId
        /// </summary>
        public String Key
        {
            get
            {
                // Built lazily and cached; a key given to the constructor is used as is, without
                // sorting.
                if( m_sKey == null)
                {
                    // Sorting first lets generateKey0 skip its own sort and keeps the key the same
                    // for any input order.
                    Sort();
                    m_sKey = generateKey0(m_lstAccessRules, m_fSorted);
                }
                return m_sKey;
            }
        }

        /// <summary>
        /// The schedule groups related to the readers to which the current Ghost Access Rule is assigned.
        /// </summary>
        public IEnumerable<KeyValuePair<uint, ScheduleGroupInfo>> ReaderScheduleGroups
        {
            get { return m_dicScheduleGroups; }
        }

        /// <summary>
        /// The unique id of the schedule group
        /// </summary>
        public ushort UniqueId
        {
            get { return m_nUniqueId; }
            set { m_nUniqueId = value; }
        }

        #endregion Public Properties

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CardholderGroupAccessLevel"/> class that doesn't register to the Model instance.
        /// </summary>
        /// <param name="accessRules">The access rules.</param>
        /// <param name="proxy">The proxy.</param>
        public CardholderGroupAccessLevel(IEnumerable<Guid> accessRules, IDatastoreProxy proxy)
        {
            m_oProxy = proxy;

            // A null list is treated as an empty rule set, so an instance always has a non-null
            // array.
            if (accessRules == null) accessRules = new Guid[0];
            // Duplicates are dropped so that the length comparison in CompareTo and the key both
            // depend only on the set of rules.
            m_lstAccessRules = accessRules.Distinct().ToArray(); //ToArray -> ensure integrity of the array
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CardholderGroupAccessLevel"/> class.
        /// </summary>
        /// <param name="accessRules">The access rules.</param>
        /// <param name="incrementStep">The number of access group ids assigned to this instance.</param>
        /// <param name="model">The model.</param>
        /// <param name="precomputedKey">The precomputed key.</param>
        public CardholderGroupAccessLevel(IEnumerable<Guid> accessRules, uint incrementStep, GsirVertXDM model, string precomputedKey = null)
            : this(accessRules, model.Proxy)
        {
            // Runs after the chained constructor has already read model.Proxy, so a null model
            // fails there first with NullReferenceException.
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            m_oModel = model;
            m_boUnit = model.Unit;
            m_sKey = precomputedKey;
            m_accessGroupIncrementStep = incrementStep;
        }
        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Determines whether [is applied to] [the specified cardholder].
        /// </summary>
        /// <param name="cardholderGuid">The cardholder guid.</param>
        /// <returns></returns>
        public bool AppliesToCardholder(Guid cardholderGuid)
        {
            return m_cardholders.Contains(cardholderGuid);
        }

        /// <summary>
        /// Compares the current object with another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>A value that indicates the relative order of the objects being compared. The return value has the following meanings: Value Meaning Less than zero This object is less than the <paramref name="other" /> parameter.Zero This object is equal to <paramref name="other" />. Greater than zero This object is greater than <paramref name="other" />.</returns>
        public int CompareTo(CardholderGroupAccessLevel other)
        {
            // Instances are ordered by rule count first and then by sorted guids, so only the rule
            // set decides equality, not the cardholders.
            if (other == null)
                throw new ArgumentNullException();

            //Diff of array length
            int nResult = m_lstAccessRules.Length - other.m_lstAccessRules.Length;
            if (nResult != 0)
                return nResult;

            // Both arrays are sorted in place, which mutates the other instance too; the guid walk
            // below depends on it.
            Sort();
            other.Sort();

            //Compare the guids by order. (sort needs to have been called)
            for (var nIndex = 0; nIndex < m_lstAccessRules.Length; ++nIndex)
            {
                nResult = m_lstAccessRules[nIndex].CompareTo(other.m_lstAccessRules[nIndex]);
                if (nResult != 0)
                    return nResult;
            }

            // Equal lengths with equal guids reach here with 0, and so does two empty rule sets.
            return nResult;
        }

        /// <summary>
        /// Compares the current object with another object of the same type instance.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>True if the two objects contains identitcal values</returns>
        public override bool Equals(object obj)
        {
            var oCGALTarget =  obj as CardholderGroupAccessLevel;
            if (oCGALTarget == null) return false;
            return CompareTo(oCGALTarget) == 0;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current <see cref="T:System.Object" />.</returns>
        public override int GetHashCode()
        {
            // A sum of guid hashes does not depend on order, so it agrees with Equals whether the
            // array is sorted or not; overflow only wraps.
            var nHashcode = 0;
            foreach (var guid in m_lstAccessRules)
            {
                nHashcode += guid.GetHashCode();
            }
            return nHashcode;
        }

        /// <summary>
        /// Merges the cardholder.
        /// </summary>
        /// <param name="guidCardholder">The unique identifier cardholder.</param>
        public void MergeCardholder(Guid guidCardholder)
        {
            // Adding a cardholder twice has no effect because of the set.
            m_cardholders.Add(guidCardholder);
        }

        /// <summary>
        /// Clear the Cardholder list, the remaining data can still be used by <see cref="JitInsertionData"/>.
        /// Since the <see cref="CardholderGroupAccessLevel"/> won't be modified at runtime(Only inserted in <see cref="JitInsertionData"/>).
        /// We can clear the cardholder guid list since it's not used at runtime to reduce memory usage.
        /// </summary>
        public void PartialDispose()
        {
            m_cardholders.Clear();
            // After this, Cardholders, AppliesToCardholder and MergeCardholder all throw on the
            // null set.
            m_cardholders = null;
        }

        /// <summary>
        /// Computes the reader and elevator <see cref="ScheduleGroupInfo"/> instances related to this <see cref="CardholderGroupAccessLevel"/>
        /// </summary>
        /// <param name="iAmAlive">The i am alive.</param>
        public void ComputeGroups(Action iAmAlive)
        {
            // Order matters: readers and relays must be collected before the schedule groups and
            // relay group are registered with the model.
            var rulesEntities = m_lstAccessRules.BOEntityOfType<IBOAccessPointRule>(m_oProxy);
            RegisterReadersAndElevatorOutputs(rulesEntities, iAmAlive);
            // Changes are gathered lazily while the dictionary is being updated, which
            // ConcurrentDictionary allows; only entries the model swapped for a shared instance
            // are replaced.
            foreach(var item in GetScheduleGroupChanges())
            {
                m_dicScheduleGroups[item.Key] = item.Value;
            };
            // The model returns the collection whose id ElevatorAccessGroupId reports.
            m_oElevatorAccessGroupId = m_oModel.RegisterRelayGroup(m_relays.Values);
        }

        private IEnumerable<KeyValuePair<uint, ScheduleGroupInfo>> GetScheduleGroupChanges()
        {
            foreach(var item in m_dicScheduleGroups)
            {
                var originalGroupInfo = item.Value;
                var updatedGroupInfo = m_oModel.RegisterScheduleGroup(originalGroupInfo);
                // Reference comparison: a different instance means the model already had an
                // equivalent group to reuse.
                if(originalGroupInfo != updatedGroupInfo)
                {
                    yield return new KeyValuePair<uint, ScheduleGroupInfo>(item.Key, updatedGroupInfo);
                }
            }
        }

        /// <summary>
        /// Puts the shared elevator schedule group under the cabin reader's device id; any missing
        /// link in the chain leaves nothing registered.
        /// </summary>
        private void RegisterElevatorSchedules(Guid guidElevator)
        {
            var boElevator = m_oProxy.EntityManager.GetEntity<IBOElevator>(guidElevator);
            if (boElevator == null) return;

            var boCabinReader = boElevator.FetchCabinReader();
            if (boCabinReader == null) return;

            var boReaderDevice = m_oProxy.EntityManager.GetEntity<IBODevice>(boCabinReader.Device);
            if (boReaderDevice == null) return;

            var oReader = DeviceExtensionManager.Instance.GetReader(m_boUnit.ExtensionType, boReaderDevice.XmlData);
            if (oReader == null) return;

            m_oElevatorScheduleInfo.ElevatorAutoUnlockInfo = m_oModel.ElevatorAutoUnlockSchedules;
            m_dicScheduleGroups[m_oModel.TranslateDeviceId(oReader)] = m_oElevatorScheduleInfo;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Registers the readers and elevator outputs.
        /// </summary>
        /// <param name="sourceRules">The source rules.</param>
        /// <param name="iAmAlive">The i am alive.</param>
        private void RegisterReadersAndElevatorOutputs(IEnumerable<IBOAccessPointRule> sourceRules, Action iAmAlive)
        {
            // Only the last elevator found is kept, so the cabin reader schedule is registered for
            // a single elevator.
            var guidElevator = Guid.Empty;
            foreach (var boAccessPointRule in sourceRules)
            {
                //Signal the service that the computation is still alive
                iAmAlive();

                // Materialised once because the list is walked twice, first to gather devices for
                // prefetch and then to register them.
                var listOfAccessPoints = boAccessPointRule.GetRelatedAccessPoints().BOEntityOfType<IBOAccessPoint>(m_oProxy).ToArray();
                var accessPointGuids = listOfAccessPoints.Select(boAccessPoint => boAccessPoint.EntityGuid).ToList();
                // Access points and then devices are prefetched in bulk so that the GetEntity
                // calls below are served from that batch.
                PrefetchHelper.PrefetchEntitiesStandard(m_oProxy, accessPointGuids, EntityType.AccessPoint, ValidFlags.Deleted | ValidFlags.Valid, SortingOption.SortOnName);

                var listOfDevices = new List<Guid>();
                foreach (var boAccessPoint in listOfAccessPoints)
                {
                    //Signal the service that the computation is still alive
                    iAmAlive();

                    if (boAccessPoint.AccessPointType == AccessPointType.Elevator &&
                        boAccessPoint.OutputAccessPoint != Guid.Empty)
                    {
                        var boOutputAccessPoint = m_oProxy.EntityManager.GetEntity<IBOAccessPoint>(boAccessPoint.OutputAccessPoint);
                        if (boOutputAccessPoint != null && boOutputAccessPoint.Device != Guid.Empty)
                        {
                            listOfDevices.Add(boOutputAccessPoint.Device);
                        }
                    }
                    else if (boAccessPoint.AccessPointType == AccessPointType.Door &&
                        boAccessPoint.Device != Guid.Empty)
                    {
                        listOfDevices.Add(boAccessPoint.Device);
                    }
                }

                if (listOfDevices.Any())
                {
                    PrefetchHelper.PrefetchEntitiesStandard(m_oProxy, listOfDevices, EntityType.Device, ValidFlags.Deleted | ValidFlags.Valid, SortingOption.SortOnName);
                }

                foreach (var boAccessPoint in listOfAccessPoints)
                {
                    //Signal the service that the computation is still alive
                    iAmAlive();

                    if (boAccessPoint.AccessPointType == AccessPointType.Elevator &&
                        boAccessPoint.OutputAccessPoint != Guid.Empty)
                    {
                        var boOutputAccessPoint = m_oProxy.EntityManager.GetEntity<IBOAccessPoint>(boAccessPoint.OutputAccessPoint);
                        if (boOutputAccessPoint != null)
                        {
                            var boOutputDevice = m_oProxy.EntityManager.GetEntity<IBODevice>(boOutputAccessPoint.Device);
                            if (boOutputDevice != null)
                            {
                                // Devices wired to another unit are skipped; only this unit's
                                // hardware goes into its groups.
                                if (boOutputDevice.PhysicalParent == m_boUnit.EntityGuid)
                                {
                                    guidElevator = RegisterElevator(boAccessPoint);
                                    this.RegisterOutputPin(boAccessPointRule.Schedule, boAccessPointRule.Positive, boOutputDevice);
                                }
                            }
                        }
                    }
                    else if (boAccessPoint.AccessPointType == AccessPointType.Door &&
                        boAccessPoint.Device != Guid.Empty)
                    {
                        var boDevice = m_oProxy.EntityManager.GetEntity<IBODevice>(boAccessPoint.Device);
                        if (boDevice != null)
                        {
                            if (boDevice.PhysicalParent == m_boUnit.EntityGuid)
                            {
                                var oReader = DeviceExtensionManager.Instance.GetReader(m_boUnit.ExtensionType, boDevice.XmlData);
                                if (oReader != null)
                                {
                                    this.RegisterReader(boAccessPointRule.Schedule, boAccessPointRule.Positive, oReader);
                                }
                            }
                        }
                    }
                }
            }

            // Done after every rule so the elevator schedules already gathered by
            // RegisterOutputPin are in place.
            if (guidElevator != Guid.Empty)
                this.RegisterElevatorSchedules(guidElevator);
        }

        /// <summary>
        /// Determines whether all the access rules of this instance work in online host lookup only.
        /// </summary>
        /// <returns></returns>
        public bool WorkInOnlineHostLookupOnly()
        {
            var proxy = m_oProxy;
            if (proxy == null)
            {
                return false;
            }

            // Without a boolean custom field with this name, the rules are never treated as
            // online-only.
            var customField = CustomFieldHelper.GetCustomField(proxy, EntityType.AccessRule, "Online Access Rule");

            if (customField == null)
            {
                return false;
            }

            if (customField.ValueType != CustomFieldType.Bool)
            {
                return false;
            }

            // The all-open and lockdown rules are left out; a set made only of them gives false.
            var nonSpecialAccessRules = m_lstAccessRules.Where(g => g != Guids.AllOpenRule && g != Guids.LockdownRule).ToArray();

            if (nonSpecialAccessRules.Length == 0)
            {
                return false;
            }

            var bulkQuery = new EntityGuidQuery();

            foreach (var item in nonSpecialAccessRules)
            {
                if (Guids.AllOpenRule == item || Guids.LockdownRule == item)
                {
                    continue;
                }

                bulkQuery.QueryData.Add(item, new EntityGuidQueryData(item, EntityType.AccessRule, ValidFlags.Valid));
            }

            // One bulk query loads every rule before the lookups below.
            proxy.EntityManager.ExecuteEntityQuery(bulkQuery);

            foreach (var accessRule in nonSpecialAccessRules)
            {
                var ar = proxy.EntityManager.GetEntity<IBOAccessPointRule>(accessRule);
                if (ar == null)
                {
                    // Any rule that cannot be loaded, or whose flag is unset or false, makes the
                    // whole set not online-only.
                    return false;
                }

                var value = CustomFieldHelper.GetCustomFieldValue(proxy, customField, ar) as bool?;
                if (value == null || value == false)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Hash function of all the guid
        /// </summary>
        /// <param name="accessRules">The Access rules.</param>
        /// <returns></returns>
        private static String generateKey0(Guid[] accessRules, bool inOrder = false)
        {
            // Sorts the caller's array in place when it is not already ordered, so the same rules
            // always give the same key.
            if (!inOrder)
                Array.Sort(accessRules);

            // 32 hex characters plus a separator come to 33 per guid, so a capacity of 36 per guid
            // leaves room.
            var oSB = new StringBuilder(accessRules.Length * 36);
            foreach (var guid in accessRules)
            {
                // The "n" format has no dashes, e.g. two rules give "<32 hex>|<32 hex>|".
                oSB.AppendFormat("{0}|", guid.ToString("n"));
            }
            return oSB.ToString();
        }

        /// <summary>
        /// Generates the key.
        /// </summary>
        /// <param name="accessRules">The access rules.</param>
        /// <returns></returns>
        public static String GenerateKey(IEnumerable<Guid> accessRules)
        {
            // Does not run Distinct, so duplicate rules give a different key from the one Key
            // produces.
            return generateKey0(accessRules.ToArray());
        }

        /// <summary>
        /// Translates the elevator.
        /// </summary>
        /// <param name="boAP">The access point.</param>
        private Guid RegisterElevator(IBOAccessPoint boAP)
        {
            Guid guidElevator = boAP.Elevator;
            if (!guidElevator.Equals(Guid.Empty))
            {
                m_oModel.RegisterElevator(guidElevator);
            }

            return guidElevator;
        }

        /// <summary>
        /// Translates the reader.
        /// </summary>
        /// <param name="guidSchedule">The unique identifier schedule.</param>
        /// <param name="fPositive">if set to <c>true</c> [f positive].</param>
        /// <param name="oReader">The reader.</param>
        private void RegisterReader(Guid guidSchedule, bool fPositive, IReader oReader)
        {
            var nDeviceId = m_oModel.TranslateDeviceId(oReader);
            ScheduleGroupInfo oScheduleGroup;
            // TryGetValue and then TryAdd; if the add fails, oScheduleGroup stays null and the
            // following AddSchedule throws.
            if (!m_dicScheduleGroups.TryGetValue(nDeviceId, out oScheduleGroup))
            {
                var oNewInfo = new ScheduleGroupInfo();
                if (m_dicScheduleGroups.TryAdd(nDeviceId, oNewInfo))
                {
                    oScheduleGroup = oNewInfo;
                }
            }
            oScheduleGroup.AddSchedule(new ScheduleInfo(guidSchedule, fPositive));
        }

        private void RegisterOutputPin(Guid guidSchedule, bool fPositive, IBODevice boDevice)
        {
            Lantedor.Guard.ArgumentNotNull(boDevice, nameof(boDevice));

            var relay = m_oModel.TranslateOutputPinToElevatorRelay(boDevice);
            // A negative Always schedule denies the relay outright, removes any earlier grant and
            // blocks later ones.
            if (guidSchedule == Guids.AlwaysSchedule && fPositive == false)
            {
                if (m_relaysToIgnore.TryAdd(relay.Key, relay))
                {
                    m_relays.TryRemove(relay.Key, out var relayToRemove);
                }

                return;
            }
            if(m_relaysToIgnore.ContainsKey(relay.Key))
            {
                return;
            }

            m_relays.TryAdd(relay.Key, relay);
            m_oElevatorScheduleInfo.AddSchedule(new ScheduleInfo(guidSchedule, fPositive));
        }

        /// <summary>
        /// Sorts this instance.
        /// </summary>
        private void Sort()
        {
            if (!m_fSorted)
            {
                Array.Sort(m_lstAccessRules);
                m_fSorted = true;
            }
        }

        #endregion Private Methods

        /// <summary>
        /// Gets the distinct schedule groups related to this instance.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ScheduleGroupInfo> GetRelatedScheduleGroups()
        {
            var output = new List<ScheduleGroupInfo>();
            foreach (var val in m_dicScheduleGroups.Values)
            {
                // Several readers can share one group instance, so it is listed once; Contains
                // uses the group's equality.
                if (!output.Contains(val))
                {
                    output.Add(val);
                }
            }
            return output;
        }

        /// <summary>
        /// Assigns the new unique identifier.
        /// </summary>
        /// <param name="data">The JIT insertion data.</param>
        public void AssignNewUniqueId(JitInsertionData data)
        {
            // Takes a fresh block of ids for a combination first met at runtime; the elevator id
            // is renewed only when the relay collection allows it.
            UniqueId = data.GetNextAccessGroupId();
            if (m_oElevatorAccessGroupId is object && m_oElevatorAccessGroupId.CanReassignNewId)
            {
                m_oElevatorAccessGroupId.ElevatorAccessGroupId = data.GetNextElevatorAccessGroupId();
            }
        }
    }
}
