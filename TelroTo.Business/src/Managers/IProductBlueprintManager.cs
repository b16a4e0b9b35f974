using System;
using TelroTo.Business.Model.Products;

namespace TelroTo.Business.Managers
{
    /// <summary>The product blueprints the online service gives (ProductBlueprintList.xml in the cache folder).</summary>
    public interface IProductBlueprintManager : IEntityManager<Guid, ProductBlueprint>
    {
    }
}
