// Stand-in for the host workspace's service of the unit extensions (the manufacturers' drivers) installed.
using System.Windows.Media;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public interface IUnitExtensionService
    {
        /// <summary>The icon of that manufacturer's extension, or null when none is installed.</summary>
        ImageSource GetIcon(string manufacturer);
    }
}
