/*
 * Bundles a list of update entries with a flag telling whether they are to be installed.
 */
using System;
using System.Collections.Generic;

namespace TelroTo.Business.Model.ProductModels
{
    public class ProductUpdateInformations
    {
        public List<ProductUpdateInformation> ProductUpdateInformation { get; set; } 

        public Boolean Install { get; set; }
    }
}
