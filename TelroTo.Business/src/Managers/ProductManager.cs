/*
 * Specializes the XML-backed entity manager for products, with the model Product as the entity and
 * the V2 serialization ProductList as the third type argument; only the file name differs.
 */
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.Serialization.ProductList.V2;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Xml.Serializers;
using System;
using Product = TelroTo.Business.Model.Products.Product;

namespace TelroTo.Business.Managers
{
    /// <summary>
    /// Keeps every product, keyed by Guid, in a single "ProductList.xml" file.
    /// </summary>
    public class ProductManager : XmlEntityManager<Guid, Product, ProductList>, IProductManager
    {
        private const string FileExtension = ".xml";
        /// <summary>
        /// The file name follows the ProductList class name through nameof, so renaming that class
        /// renames the file.
        /// </summary>
        protected override string FileName => $"{nameof(ProductList)}.xml";

        public ProductManager(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, IVersionedXmlSerializer serializationManager, string folderPath) : base(logHelperFactory, mappingHelper, serializationManager, folderPath)
        {
        }
    }
}
