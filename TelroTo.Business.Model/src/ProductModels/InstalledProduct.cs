/*
 * Pairs an installed product's name with its installed version.
 */
using System;

namespace TelroTo.Business.Model.ProductModels
{
    public class InstalledProduct
    {
        public string Name { get; set; }

        public Version Version { get; set; }
    }
}
