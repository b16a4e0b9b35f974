// Stand-in for the host toolkit's keys of its shared styles (Lantedor.Windows.Controls.StyleKeys). Each key names its style; the toolkit's theme is not in this tree, so no style is found by it.
using System.Windows;

namespace Lantedor.Windows.Controls
{
    public static class StyleKeys
    {
        public static class LabelStyles
        {
            public static readonly ComponentResourceKey Header2 = new ComponentResourceKey(typeof(LabelStyles), nameof(Header2));
        }
    }
}
