/*
 * Specializes the XML-backed entity manager for product blueprints, with the model type as the
 * stored entity and the V1 serialization list as the third type argument; only the file name is
 * overridden.
 */
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.Serialization.ProductBlueprintList.V1;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Xml.Serializers;
using System;
using ProductBlueprint = TelroTo.Business.Model.Products.ProductBlueprint;

namespace TelroTo.Business.Managers
{
    /// <summary>
    /// Keeps every product blueprint, keyed by Guid, in a single "ProductBlueprintList.xml" file.
    /// </summary>
    public class ProductBlueprintManager : XmlEntityManager<Guid, ProductBlueprint, ProductBlueprintList>, IProductBlueprintManager
    {
        private const string FileExtension = ".xml";
        /// <summary>
        /// Because nameof is used, renaming the ProductBlueprintList class also renames this file.
        /// </summary>
        protected override string FileName => $"{nameof(ProductBlueprintList)}.xml";

        /// <summary>
        /// All four arguments pass unchanged to the base, and no extra state is added.
        /// </summary>
        public ProductBlueprintManager(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, IVersionedXmlSerializer serializationManager, string folderPath) : base(logHelperFactory, mappingHelper, serializationManager, folderPath)
        {
        }
    }
}
