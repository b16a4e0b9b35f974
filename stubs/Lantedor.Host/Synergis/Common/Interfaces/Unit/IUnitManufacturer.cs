// Stand-in for the host platform's manufacturer of units whose extension is installed (its name and icon).
using System.Windows.Media;

namespace Lantedor.Synergis.Common.Interfaces.Unit
{
    public interface IUnitManufacturer
    {
        string Name { get; }

        ImageSource Icon { get; }
    }
}
