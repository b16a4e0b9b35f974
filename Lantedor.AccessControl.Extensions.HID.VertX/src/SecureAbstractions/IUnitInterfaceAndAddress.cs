namespace SecureAbstractions
{
    /// <summary>
    /// A unit identified by its interface type, interface identifier and address.
    /// </summary>
    public interface IUnitInterfaceAndAddress<T>
    {
        /// <summary>
        /// Gets or sets the type of the board for xml.
        /// </summary>
        /// <value>The type of the board for xml.</value>
        int BoardTypeForXml { get; set; }

        /// <summary>
        /// Gets the interface type.
        /// </summary>
        /// <value>The interface type.</value>
        T InterfaceType { get; }

        /// <summary>
        /// Gets or sets the interface identifier.
        /// </summary>
        /// <value>The interface identifier.</value>
        int InterfaceID { get; set; }

        /// <summary>
        /// Gets or sets the address.
        /// </summary>
        /// <value>The address.</value>
        ushort Address { get; set; }
    }
}
