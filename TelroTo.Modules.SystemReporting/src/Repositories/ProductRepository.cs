/*
 * Lists installed products by asking the updater service facade for them and mapping the core
 * product models to this module's Product model through the mapping helper. Nothing is cached, and
 * each call queries the facade again.
 */
using System.Collections.Generic;
using TelroTo.Common.Helpers;
using TelroTo.Modules.Core.Facades;

namespace TelroTo.Modules.SystemReporting.Repositories
{
    public class ProductRepository : IProductRepository
    {
        private IUpdaterServiceFacade _updaterServiceFacade;
        private IMappingHelper _mappingHelper;

        public ProductRepository(IUpdaterServiceFacade updaterServiceFacade, IMappingHelper mappingHelper)
        {
            _updaterServiceFacade = updaterServiceFacade;
            _mappingHelper = mappingHelper;
        }

        public IEnumerable<Models.Product> GetInstalledProducts()
        {
            return _mappingHelper.Map<IEnumerable<Core.Models.Product>, IEnumerable<Models.Product>>(
                _updaterServiceFacade.GetInstalledProducts());
        }
    }
}
