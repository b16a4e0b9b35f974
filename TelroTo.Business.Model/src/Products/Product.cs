using System;


namespace TelroTo.Business.Model.Products
{
    /// <summary>
    /// Common base for products. Equality goes by Id only.
    /// </summary>
    public abstract class Product : IIdentifiable<Guid, Product>
    {
        public abstract string Name { get; set; }

        public Guid Id { get; set; }

        /// <summary>
        /// Official product version for the current product family being used.
        ///  - For MSI-based products, this would be equivalent to the Version in the registry under Current Version and is expected to stay constant between updates. e.g. v12.6
        ///  - For EXE defined products, this normally is formatted as v12.6 but there are exceptions. e.g. Gfx has internal version v6.2.40716 (do not use this property as the version used to validate updates against the web feed)
        ///  - You can point to specific files and get their ProductVersion from the file's properties (right click on it/Details/ProductVersion)
        /// </summary>
        public Version Version { get; set; }

        #region Identifiable

        public Guid GetId() => Id;

        public bool IdEquals(Guid id) => Id == id;

        /// <summary>
        /// A null other gives false; Name and Version are ignored.
        /// </summary>
        public bool IdEquals(Product other) => other?.IdEquals(Id) ?? false;

        #endregion
    }
}
