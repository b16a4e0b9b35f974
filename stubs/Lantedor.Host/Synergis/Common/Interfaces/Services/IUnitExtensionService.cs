// Stand-in for the host workspace's service of the unit extensions (the manufacturers' drivers) installed.
using System.Windows.Media;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public interface IUnitExtensionService
    {
        /// <summary>The icon of that manufacturer's extension, or null when none is installed.</summary>
        ImageSource GetIcon(string manufacturer);

        /// <summary>The extensions installed.</summary>
        System.Collections.Generic.IEnumerable<Lantedor.Synergis.Common.Interfaces.Unit.IUnitExtension> Extensions { get; }

        /// <summary>The manufacturers whose extensions are installed.</summary>
        System.Collections.Generic.IEnumerable<Lantedor.Synergis.Common.Interfaces.Unit.IUnitManufacturer> Manufacturers { get; }
    }
}
