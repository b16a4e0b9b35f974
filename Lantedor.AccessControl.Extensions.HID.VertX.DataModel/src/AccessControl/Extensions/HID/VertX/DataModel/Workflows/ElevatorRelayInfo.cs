using System;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Workflows
{
    /// <summary>
    /// This class is holding the values of interfaceId and RelayId
    /// Both values from Relay Id and Interface id
    /// </summary>
    public sealed class ElevatorRelayInfo : AccessGroupComputation.RelayInfo
    {
        /// <summary>
        /// Both ids are fixed at construction, so Key, ordering and the hash stay stable while the
        /// object is used as a dictionary key.
        /// </summary>
        readonly uint m_nInterfaceId;
        readonly uint m_nRelayId;

        /// <summary>
        /// Gets the interface identifier.
        /// </summary>
        public uint InterfaceId
        {
            get
            {
                return m_nInterfaceId;
            }
        }

        /// <summary>
        /// Gets the key.
        /// </summary>
        public override string Key
        {
            get
            {
                // Each id is padded to at least two digits, so interface 3 with relay 7 gives
                // "03_07". Ids of 100 or more print in full.
                return string.Format("{0}_{1}", m_nInterfaceId.ToString("00"), m_nRelayId.ToString("00"));
            }
        }

        /// <summary>
        /// Gets the relay identifier.
        /// </summary>
        public uint RelayId
        {
            get
            {
                return m_nRelayId;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ElevatorRelayInfo"/> class.
        /// </summary>
        /// <param name="nRelayId">The relay id</param>
        /// <param name="nInterfaceId">The interface id</param>

        public ElevatorRelayInfo(uint nRelayId, uint nInterfaceId)
        {
            m_nRelayId = nRelayId;
            m_nInterfaceId = nInterfaceId;
        }

        /// <summary>
        /// CompareTo method used to check if 2 objects are equal. This method is inherit from IComparable interface
        /// </summary>
        /// <param name="obj">the object to compare to</param>
        /// <returns> an int indicating if the object value is greater or smaller than the current object</returns>
        public override int CompareTo(object obj)
        {
            // Null or any other type throws InvalidCastException, not a sign value.
            ElevatorRelayInfo oElevatorRelay = obj as ElevatorRelayInfo;
            if (oElevatorRelay == null)
            {
                throw new InvalidCastException();
            }
            // Ordering is by interface id first, then relay id, so relays of the same interface
            // sort together.
            int nCmp = m_nInterfaceId.CompareTo(oElevatorRelay.m_nInterfaceId);
            if (nCmp != 0)
            {
                return nCmp;
            }
            else
            {
                return m_nRelayId.CompareTo(oElevatorRelay.m_nRelayId);
            }
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/>, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Equals inherits the CompareTo behaviour, so comparing with null or a different type
            // throws instead of returning false.
            return CompareTo(obj) == 0;   // if the object is found equal then compare to will return 0
        }

        /// <summary>
        /// Hash fuction to use the the ElevatorRelayInfo as a key in Hashtable
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Example: interface 3, relay 7 gives 307. Relay ids of 100 or more can collide with
            // another pair, which only costs an extra Equals check, and large ids wrap on the int
            // cast.
            return (int)m_nInterfaceId * 100 + (int)m_nRelayId;
        }
    }
}
