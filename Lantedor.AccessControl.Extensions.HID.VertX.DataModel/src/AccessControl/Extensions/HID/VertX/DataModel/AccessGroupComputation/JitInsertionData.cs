using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.AccessGroupComputation
{
    /// <summary>
    /// This class stores the access group id that were computed first time and are co-responding to ghost access rule (<see cref="CardholderGroupAccessLevel"/>).
    /// </summary>
    public sealed class JitInsertionData
    {
        #region private variables
        /// <summary>
        /// The number of access group ids assigned to the next CGAL instance during JIT insertion.
        /// </summary>
        private readonly ushort m_nAccessGrouIdIncrement;

        /// <summary>
        /// The next unique group id
        /// </summary>
        private ushort m_nNextAccessGroupId;

        /// <summary>
        /// The next unique elevator group id
        /// </summary>
        private byte m_nNextElevatorAccessGroupId;

        /// <summary>
        /// The door access groups
        /// </summary>
        private readonly Dictionary<string, AccessGroup> m_dicAccessGroups = new Dictionary<string, AccessGroup>();
        #endregion private variables


        /// <summary>
        /// Initializes a new instance of the <see cref="JitInsertionData"/> class.
        /// </summary>
        /// <param name="accessGrouIdIncrement">The access group id increment.</param>
        /// <param name="nextAccessGroupId">The next access group identifier.</param>
        /// <param name="nextElevatorAccessGroupId">The next elevator access group identifier.</param>
        /// <param name="cardholderGroupAccessGroups">The cardholder group access groups.</param>
        public JitInsertionData(ushort accessGrouIdIncrement, ushort nextAccessGroupId, byte nextElevatorAccessGroupId, IEnumerable<CardholderGroupAccessLevel> cardholderGroupAccessGroups)
        {
            // The constructor seeds the table with groups already computed, so that new
            // combinations take ids after these.
            m_nAccessGrouIdIncrement = accessGrouIdIncrement;            
            m_nNextAccessGroupId = nextAccessGroupId;
            m_nNextElevatorAccessGroupId = nextElevatorAccessGroupId;
            foreach(var item in cardholderGroupAccessGroups)
            {
                // Add throws on a duplicate key, so the instances passed in must have distinct
                // rule sets.
                m_dicAccessGroups.Add(item.Key, new AccessGroup(item.AccessGroupIds, (uint)item.ElevatorAccessGroupId));
            }
        }

        /// <summary>
        /// Finds requested access group
        /// </summary>
        /// <param name="accessRules"></param>
        /// <returns></returns>
        public AccessGroup FindAccessGroup(IEnumerable<Guid> accessRules)
        {
            // Returns null when the combination has not been computed yet.
            var key = CardholderGroupAccessLevel.GenerateKey(accessRules);
            AccessGroup accessGroup = null;
            m_dicAccessGroups.TryGetValue(key, out accessGroup);

            return accessGroup;
        }


        

        /// <summary>
        /// Gets the next unique id.
        /// </summary>
        /// <returns></returns>
        public ushort GetNextAccessGroupId()
        {
            // Adds the step before returning, so the first id handed out is seed plus step, e.g.
            // seed 100, step 4 gives 104, then 108. ushort arithmetic wraps past 65535.
            m_nNextAccessGroupId += m_nAccessGrouIdIncrement;
            return m_nNextAccessGroupId;
        }

        /// <summary>
        /// Gets the next unique elevator group identifier.
        /// </summary>
        /// <returns></returns>
        public byte GetNextElevatorAccessGroupId()
        {
            // Pre-increment, so the first id is seed plus 1; a byte wraps from 255 back to 0.
            return ++m_nNextElevatorAccessGroupId;
        }

        /// <summary>
        /// Adds or returns an existing access group
        /// </summary>
        /// <param name="accessRules">The access rules.</param>
        /// <param name="oProxy">The o proxy.</param>
        /// <param name="oCGAL">The o cgal.</param>
        /// <param name="requestTimeUtc">The request time UTC.</param>
        public AccessGroup AddAccessGroup(IEnumerable<Guid> accessRules, IDatastoreProxy oProxy, CardholderGroupAccessLevel oCGAL, DateTime requestTimeUtc)
        {
            // If the key already exists, the existing group is returned and oCGAL is ignored;
            // oProxy and requestTimeUtc are not used.
            var key = CardholderGroupAccessLevel.GenerateKey(accessRules);

            AccessGroup oAccessGroup;
            if (!m_dicAccessGroups.TryGetValue(key, out oAccessGroup))
            {
                oAccessGroup = new AccessGroup(oCGAL.AccessGroupIds, (uint)oCGAL.ElevatorAccessGroupId);
                m_dicAccessGroups.Add(key, oAccessGroup);
            }

            return oAccessGroup;
        }

        #region sub classes

        /// <summary>
        /// An immutable class that stores the door access group ids and the elevator access group id used while creating snapshot
        /// </summary>
        public sealed class AccessGroup
        {
            /// <summary>
            /// The access group ids for the doors
            /// </summary>
            private readonly List<uint> m_lstDoorAccessGroups;

            /// <summary>
            /// Elevator access group id; 0 when there is none.
            /// </summary>
            private readonly uint m_nElevatorAccessGroup;

            /// <summary>
            /// Read only wrapper of door access group id
            /// </summary>
            private readonly ReadOnlyCollection<uint> m_rocolDoorAccessGroups;

            /// <summary>
            /// Gets the door access groups.
            /// </summary>
            public ReadOnlyCollection<uint> DoorAccessGroups
            {
                get { return m_rocolDoorAccessGroups; }
            }

            public uint ElevatorAccessGroup { get { return m_nElevatorAccessGroup; } }

            /// <summary>
            /// Gets an empty instance with eight door access group ids set to 0.
            /// </summary>
            /// <value>
            /// The empty.
            /// </value>
            public static AccessGroup Empty
            {
                get { return new AccessGroup(); }
            }

            #region AccessGroup
            /// <summary>
            /// Initializes a new instance of the <see cref="AccessGroup"/> class.
            /// </summary>
            /// <param name="lstDoorAccessGroupIds">The door access group ids.</param>
            /// <param name="nElevatorAccessGroupId">The elevator access group id.</param>
            public AccessGroup(IEnumerable<uint> lstDoorAccessGroupIds, uint nElevatorAccessGroupId)
            {
                // The ids are copied so that the read-only wrapper cannot change through the
                // caller's sequence.
                m_lstDoorAccessGroups = new List<uint>(lstDoorAccessGroupIds);
                m_rocolDoorAccessGroups = new ReadOnlyCollection<uint>(m_lstDoorAccessGroups);
                m_nElevatorAccessGroup = nElevatorAccessGroupId;
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="AccessGroup"/> class with eight door access group ids set to 0.
            /// </summary>
            public AccessGroup()
            {
                m_lstDoorAccessGroups = new List<uint>();
                m_lstDoorAccessGroups.AddRange(new uint[] { 0, 0, 0, 0, 0, 0, 0, 0 });
                m_rocolDoorAccessGroups = new ReadOnlyCollection<uint>(m_lstDoorAccessGroups);
                m_nElevatorAccessGroup = 0;
            }
            #endregion AccessGroup
        }


        #endregion sub classes
    }
}
