/*
 * Declares one call that returns valid updates for two product lists, with refresh defaulting to
 * false.
 */
using System.Collections.Generic;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.Updates;

namespace TelroTo.Business.Repositories
{
    public interface IUpdateRepository
    {
        IEnumerable<Update> GetValidUpdates(IEnumerable<Product> products, IEnumerable<Product> compatibilityProducts, bool refresh = false);
    }
}
