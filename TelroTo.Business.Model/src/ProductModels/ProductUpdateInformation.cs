/*
 * Identifies one update by number and product type, with free-form key/value information carried
 * alongside it.
 */
using System;
using System.Collections.Generic;

namespace TelroTo.Business.Model.ProductModels
{
    public class ProductUpdateInformation
    {
        public Dictionary<string, string> AdditionnalInformation { get; set; } 

        public int Id { get; set; }

        public Common.GpackItemType Type { get; set; }
    }
}
