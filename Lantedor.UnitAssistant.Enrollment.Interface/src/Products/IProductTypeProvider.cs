using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lantedor.UnitAssistant.Enrollment.Interface.Products
{
    /// <summary>
    /// Interface for product types manager
    /// </summary>
    public interface IProductTypeProvider : IDisposable
    {
        /// <summary>
        /// Call this before GetProductTypes, because the two lookups return only what discovery has
        /// found.
        /// </summary>
        Task DiscoverProductTypesAsync();

        /// <summary>
        /// Returns all product types
        /// </summary>
        /// <returns>List of productTypes</returns>
        IList<ProductType> GetProductTypes();

        /// <summary>
        /// Returns all product types for a specific manufacturer.
        /// </summary>
        /// <param name="manufacturer">Manufacturer name.</param>
        /// <returns>List of productTypes</returns>
        IList<ProductType> GetProductTypes(string manufacturer);
    }
}
