/*
 * Input for a valid-updates query; unlike GetUpdatesRequest it sets no defaults, so both product
 * lists are null until assigned.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using TelroTo.Business.Model.Products;

namespace TelroTo.Business.Model.Updates
{
    public class GetValidUpdatesRequest
    {
        public string SystemId { get; set; }
        public MachineInformation MachineInformation { get; set; }
        public IEnumerable<Product> Products { get; set; }
        public IEnumerable<Product> CompatibilityProducts { get; set; }
    }
}
