// Stand-in for the host toolkit's group of tokens (a heading with an icon under which tokens are listed).
using System.Windows.Media;

namespace Lantedor.Windows.Controls
{
    public class TokenGroupItem
    {
        public TokenGroupItem(string displayName, ImageSource icon)
        {
            DisplayName = displayName;
            Icon = icon;
        }

        public string DisplayName { get; }

        public ImageSource Icon { get; }

        public override string ToString() => DisplayName;
    }
}
