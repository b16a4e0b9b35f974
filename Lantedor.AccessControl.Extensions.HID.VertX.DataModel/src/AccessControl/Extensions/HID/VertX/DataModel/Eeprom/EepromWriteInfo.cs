using System;
using System.Collections;
using System.Collections.Generic;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Eeprom
{
    /// <summary>
    /// Holds a collection of parameters that determine how EEPROM data should be written to the board.
    /// </summary>
    internal class EepromWriteInfo : IEquatable<EepromWriteInfo>
    {
        /// <summary>
        /// The address that contained the data sent to the board.
        /// </summary>
        internal ushort address { get; set; }

        /// <summary>
        /// The value that is being transmitted to the board.
        /// </summary>
        internal object datastoreValue { get; set; }
        
        /// <summary>
        /// The number of attempts to write data until it is deemed to have failed.
        /// </summary>
        internal int allowedRetries { get; set; }
        
        /// <summary>
        /// Defines what should be done when all retries are exhausted, and the data is still not written to the board.
        /// </summary>
        internal EepromManager.WriteEepromFailureBehavior behaviorOnFailure { get; set; }
        
        /// <summary>
        /// If set, determines whether the data is written or not in the case the callback (provided it is not null)
        /// returns false. If the data to write does not meet the resolved write condition, it will not be added to the write queue.
        /// </summary>
        internal WriteEepromCondition writeCondition { get; set; }

        //- Hash/eqaulity mmbers
        /// <summary>
        /// A shared EqualityComparer for all EepromWriteInfo instances; since EepromWriteInfo implements IEquatable
        /// and we always want to use the EepromWriteInfoAddressOnlyComparer internally, there is only ever 1 instance of this
        /// per program execution - no need to have 1 comparer instance per EepromWriteInfo instance.
        /// </summary>
        internal static IEqualityComparer<EepromWriteInfo> AddressOnlyComparer
        {
            // A single stateless comparer is shared by all callers, so sets and dictionaries built
            // with it treat two entries for the same address as duplicates whatever their values.
            get { return s_addressOnlyComparer; }
        }
        private static readonly IEqualityComparer<EepromWriteInfo> s_addressOnlyComparer = new EepromWriteInfoAddressOnlyComparer();

        /// <summary>
        /// Only compares the Addresses of the current EepromWriteInfo object against the <see cref="other"/> parameter object.
        /// </summary>
        internal class EepromWriteInfoAddressOnlyComparer : IEqualityComparer<EepromWriteInfo>
        {
            /// <summary>
            /// Dereferences both arguments, so a null entry throws rather than comparing as equal.
            /// </summary>
            public bool Equals(EepromWriteInfo x, EepromWriteInfo y)
            {
                return x.address == y.address;
            }

            /// <summary>
            /// Must hash only the address to stay consistent with Equals above; adding any other
            /// member would split equal entries into different buckets.
            /// </summary>
            public int GetHashCode(EepromWriteInfo obj)
            {
                return obj.address.GetHashCode();
            }
        }

        /// <summary>
        /// Compares all member variables against the <see cref="other"/> parameter object.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(EepromWriteInfo other)
        {
            // Full equality differs from AddressOnlyComparer: two writes to the same address with
            // different retries, behavior, condition or value are unequal here. datastoreValue is
            // dereferenced, so a null value on this instance throws.
            return this.address == other.address
                   && this.allowedRetries == other.allowedRetries
                   && this.behaviorOnFailure == other.behaviorOnFailure
                   && this.writeCondition == other.writeCondition
                   && this.datastoreValue.Equals(other.datastoreValue);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            EepromWriteInfo other = obj as EepromWriteInfo;
            if (other == null)
                return false;

            return Equals(other);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Leaves out writeCondition and datastoreValue, which is allowed since objects that
            // are equal under Equals still produce equal hashes. The int sum can wrap, which
            // GetHashCode tolerates.
            return this.address.GetHashCode() + this.allowedRetries.GetHashCode() + this.behaviorOnFailure.GetHashCode();
        }

        public override string ToString()
        {
            // The X4 format gives four hex digits for integer values, e.g. address 30480 prints as
            // 0x7710; non-numeric datastore values ignore the format.
            return string.Format($"Address: 0x{address:X4}, Datastore value: 0x{datastoreValue:X4}, Write failure behavior: {behaviorOnFailure}, " +
                                 $"Write condition: {writeCondition}, Allowed write retries: {allowedRetries}");
        }
    }
}
