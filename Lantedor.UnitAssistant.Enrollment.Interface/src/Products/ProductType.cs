using System.Runtime.Serialization;

using Lantedor.UnitAssistant.Interface.Routables;

namespace Lantedor.UnitAssistant.Enrollment.Interface.Products
{
    /// <summary>
    /// This class defines the information that is stored in each ProductType element inside a Manufacturer node, and inherits the data elements
    /// so we can present with just one collection
    /// </summary>
    [DataContract]
    public class ProductType : ExtensibleDataObject
    {
        /// <summary>
        /// Name and Manufacturer together form ProductKey.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Manufacturer { get; set; }

        /// <summary>
        /// ExtensionId is the numeric extension identifier for this product.
        /// </summary>
        [DataMember]
        public int ExtensionId { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// This flag marks the product that is preferred for its manufacturer.
        /// </summary>
        [DataMember]
        public bool IsPreferredProductType { get; set; }

        [DataMember]
        public ProductCapabilities Capabilities { get; set; }

        /// <summary>
        /// Returns a key with combined product name and manufacturer.
        /// Useful for HashSets and dictionaries.
        /// </summary>
        /// <returns>Criteria string.</returns>
        public string ProductKey => $"{Manufacturer} - {Name}".ToLowerInvariant();
    }
}
