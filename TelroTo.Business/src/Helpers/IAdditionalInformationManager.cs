using System.Collections.Generic;
using TelroTo.Business.Model.ProductModels;
using TelroTo.Common;

namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// The interface for a additional information manager.
    /// </summary>
    public interface IAdditionalInformationManager
    {
        /// <summary>
        /// Manages the specified additional information.
        /// </summary>
        /// <param name="productType">Type of the product.</param>
        /// <param name="additionalInformationType">Type of the additional information.</param>
        /// <param name="product">The product.</param>
        /// <param name="additionalInformation">The additional information.</param>
        /// <param name="isMaster">If set to <c>true</c>, the additional information is for a master otherwise a slave</param>
        void Manage(GpackItemType productType, GpackItemType additionalInformationType, ProductUpdateInformation product, Dictionary<string, string> additionalInformation, bool isMaster);
    }
}
