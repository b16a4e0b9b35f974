/*
 * Declares product reads: a refresh that returns products, reads by optional selector or Guid id,
 * the installed products, and a ProductChanged event.
 */
using System;
using System.Collections.Generic;
using TelroTo.Business.Model.Products;

namespace TelroTo.Business.Repositories
{
    public interface IProductRepository
    {
        event EventHandler ProductChanged;

        IEnumerable<Product> RefreshProducts();
        IEnumerable<Product> GetProducts(Func<Product, bool> selector = null);
        Product GetProduct(Guid id);
        IEnumerable<Product> GetInstalledProducts();
    }
}
