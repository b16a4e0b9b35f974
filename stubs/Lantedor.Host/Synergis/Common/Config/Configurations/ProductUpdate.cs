// Stand-in for the host platform's description of an update installed over a product.
using System;

namespace Lantedor.Synergis.Common.Config.Configurations
{
    public class ProductUpdate
    {
        public string DisplayedName { get; set; }

        public DateTime InstallDate { get; set; }
    }
}
