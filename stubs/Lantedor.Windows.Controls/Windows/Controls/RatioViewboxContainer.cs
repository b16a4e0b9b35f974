// Stand-in for Lantedor.Windows.Controls.RatioViewboxContainer (host toolkit's container that scales its content, through a Viewbox, at a fixed aspect ratio; assembly Lantedor.Windows.Controls).
using System.Windows.Controls;

namespace Lantedor.Windows.Controls
{
    public class RatioViewboxContainer : ContentControl
    {
        /// <summary>Whether the content is laid out against <see cref="MinimumSize"/> and scaled down to fit.</summary>
        public bool IsActive { get; set; }

        /// <summary>The smallest size the content is laid out at while active.</summary>
        public System.Windows.Size MinimumSize { get; set; }
    }
}
