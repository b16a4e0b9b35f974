/*
 * Contract for a product that exposes a settable install location string.
 */
using TelroTo.Business.Model.Gpacks;

namespace TelroTo.Business.Model.Products
{
    public interface IInstallableProduct
    {
        string InstallLocation { get; set; }
    }
}
