/*
 * Supplies the installed products as an enumerable sequence of Product models.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using TelroTo.Common;
using TelroTo.Common.Logging;
using TelroTo.Modules.SystemReporting.Models;

namespace TelroTo.Modules.SystemReporting.Repositories
{
    public interface IProductRepository
    {
        IEnumerable<Product> GetInstalledProducts();
    }
}
