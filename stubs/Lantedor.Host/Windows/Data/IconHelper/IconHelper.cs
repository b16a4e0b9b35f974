// Stand-in for the host platform's icon helper: the icons of an executable or icon file. Only the associated icon of the file is read (System.Drawing).
using System.Collections.Generic;
using System.Drawing;

namespace Lantedor.Windows.Data.IconHelper
{
    public static class IconHelper
    {
        /// <summary>The icons of the file: its associated icon, when it has one.</summary>
        public static IList<Icon> ExtractAllIcons(string fileName)
        {
            var icons = new List<Icon>();
            Icon icon = Icon.ExtractAssociatedIcon(fileName);
            if (icon != null)
                icons.Add(icon);
            return icons;
        }
    }
}
