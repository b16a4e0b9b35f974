namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// The unique identifier for a timer
    /// </summary>
    [Serializable]
    [XmlRoot("TimerIdentifier")]
    public class TimerIdentifier
    {
        #region Attributes
        /// <summary>
        /// Gets or sets the IO linking ID
        /// </summary>
        [XmlElement("IOLinkingID")]
        public uint IOLinkingID { get; set; }

        /// <summary>
        /// Gets or sets the type of the timer
        /// </summary>
        [XmlElement("TimerType")]
        public TimerProvider.TimerType TimerType { get; set; }

        /// <summary>
        /// Gets or sets the first GUID for this time
        /// </summary>
        [XmlElement("Guid1")]
        public Guid Guid1 { get; set; }

        /// <summary>
        /// Gets or sets the second GUID for this time
        /// </summary>
        [XmlElement("Guid2")]
        public Guid Guid2 { get; set; }

        /// <summary>
        /// Gets or sets the third GUID for this time
        /// </summary>
        [XmlElement("Guid3")]
        public Guid Guid3 { get; set; }

        /// <summary>
        /// Gets or sets the extra index
        /// </summary>
        [XmlElement("Index")]
        public int Index { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="o">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object o)
        {
            // Only the exact type is equal; a derived instance never is.
            if (o == null)
                return false;
            if (ReferenceEquals(this, o))
                return true;
            if (o.GetType() != typeof(TimerIdentifier))
                return false;

            return Equals((TimerIdentifier)o);
        }

        /// <summary>
        /// Determines whether the specified <see cref="TimerIdentifier" />, is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="TimerIdentifier" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="TimerIdentifier" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(TimerIdentifier other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // IOLinkingID is not compared, so timers differing only in that field are equal and
            // share a hash.
            return Equals(other.TimerType, TimerType) &&
                other.Guid1.Equals(Guid1) &&
                other.Guid2.Equals(Guid2) &&
                other.Guid3.Equals(Guid3) &&
                other.Index == Index;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // 397 is the usual odd-prime multiplier for combining field hashes; unchecked lets
                // the products wrap instead of throwing. IOLinkingID is left out here as in
                // Equals.
                int hashCode = TimerType.GetHashCode();
                hashCode = (hashCode * 397) ^ Guid1.GetHashCode();
                hashCode = (hashCode * 397) ^ Guid2.GetHashCode();
                hashCode = (hashCode * 397) ^ Guid3.GetHashCode();
                hashCode = (hashCode * 397) ^ Index;
                return hashCode;
            }
        }
        #endregion
    }
}
