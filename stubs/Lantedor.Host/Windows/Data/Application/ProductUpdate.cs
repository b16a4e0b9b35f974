// Stand-in for the host platform's product update shown in the About box (Lantedor.Windows.Data.Application).
using System;

namespace Lantedor.Windows.Data.Application
{
    public class ProductUpdate
    {
        public ProductUpdate(string name, DateTime installDate)
        {
            Name = name;
            InstallDate = installDate;
        }

        public string Name { get; }

        public DateTime InstallDate { get; }
    }
}
