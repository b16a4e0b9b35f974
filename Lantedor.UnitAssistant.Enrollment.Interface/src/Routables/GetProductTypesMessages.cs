/*
 * Defines the request for the product types of one unit type, optionally narrowed to a single
 * manufacturer. It also defines the response that carries the resulting list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

using Lantedor.Synergis.Common.Enumerations;
using Lantedor.UnitAssistant.Enrollment.Interface.Products;
using Lantedor.UnitAssistant.Interface.Routables;

namespace Lantedor.UnitAssistant.Enrollment.Interface.Routables
{
    [DataContract]
    public class GetProductTypesRequest : ExtensibleDataObject
    {
        #region Properties

        [DataMember]
        public string Manufacturer { get; set; }

        [DataMember]
        public UnitType UnitType { get; set; }

        #endregion

        #region Constructors

        public GetProductTypesRequest(UnitType unitType)
        {
            UnitType = unitType;
            // An empty string stands for no manufacturer filter, and ToString reads it as all
            // manufacturers.
            Manufacturer = string.Empty;
        }

        public GetProductTypesRequest(UnitType unitType, string manufacturer)
        {
            UnitType = unitType;
            Manufacturer = manufacturer;
        }

        #endregion

        #region Overriden Methods

        public override string ToString()
        {
            // Null and empty both print as "all manufacturers", so an unset Manufacturer gives
            // "Get {UnitType} units from all manufacturers.".
            var msg = string.IsNullOrEmpty(Manufacturer) ? "all manufacturers" : Manufacturer;
            return string.Format("Get {0} units from {1}.", UnitType, msg);
        }

        #endregion
    }

    /// <summary>
    /// Response to GetProductTypesRequest.
    /// </summary>
    [DataContract]
    public class GetProductTypesResponse : ExtensibleDataObject
    {
        #region Properties

        [DataMember]
        public IList<ProductType> ProductTypes { get; set; }

        #endregion

        #region Constructors

        public GetProductTypesResponse(IList<ProductType> productTypes)
        {
            // Stores the given list reference as it is, so a null list stays null.
            ProductTypes = productTypes;
        }

        #endregion

    }
}
