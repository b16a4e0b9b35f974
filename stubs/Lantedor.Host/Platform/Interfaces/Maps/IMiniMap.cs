// Stand-in for the host platform's mini map (the small overview of a map) (Lantedor.Platform.Interfaces.Maps.IMiniMap).
using System.Windows;

namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IMiniMap
    {
        bool IsVisible { get; }

        Visibility Visibility { get; }

        /// <summary>Whether the whole map is already shown (the mini map adds nothing).</summary>
        bool IsMapFullyVisible { get; }

        /// <summary>Whether the map is too small to be shown in a mini map.</summary>
        bool IsMapTooSmall { get; }

        /// <summary>Shows the mini map if hidden, hides it if shown.</summary>
        void ToggleVisibility();
    }
}
