using System;
using TelroTo.Business.Model.Products;

namespace TelroTo.Business.Managers
{
    /// <summary>The products installed on this machine (ProductList.xml in the cache folder).</summary>
    public interface IProductManager : IEntityManager<Guid, Product>
    {
    }
}
