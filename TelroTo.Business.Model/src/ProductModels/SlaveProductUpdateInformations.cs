/*
 * Ties a bundle of update entries, with its install flag, to the machine named by Id.
 */
using TelroTo.Common;

namespace TelroTo.Business.Model.ProductModels
{
    public class SlaveProductUpdateInformations
    {
        public string Id { get; set; }

        public ProductUpdateInformations ProductUpdateInformations { get; set; }
    }
}
