/*
 * Lists the warning messages that apply to one product type.
 */
using System.Collections.Generic;
using TelroTo.Common;

namespace TelroTo.Business.Model.ProductModels
{
    public class ProductWarnings
    {
        public GpackItemType ProductType { get; set; }

        public List<string> Warnings { get; set; }
    }
}
