using System.Windows.Media;

namespace Lantedor.Platform.Windows.Controls.HomePage
{
    /// <summary>
    /// Shared look of the home page: the colour that marks the tasks of each product when several products are
    /// available (see <see cref="TechnologyToHighlightConverter"/>). The brushes are frozen, so every task of one
    /// product shares the same instance across threads.
    /// </summary>
    public static class HomePageHelper
    {
        /// <summary>Highlight of the video (Omnicast) tasks.</summary>
        public static readonly Brush BrushOmnicast = Frozen(Color.FromRgb(0x2E, 0x8B, 0xD8));

        /// <summary>Highlight of the access control (Synergis) tasks.</summary>
        public static readonly Brush BrushSynergis = Frozen(Color.FromRgb(0xE0, 0x7B, 0x22));

        /// <summary>Highlight of the licence plate recognition (AutoVu) tasks.</summary>
        public static readonly Brush BrushAutoVu = Frozen(Color.FromRgb(0x5C, 0xA8, 0x3A));

        /// <summary>Highlight of the incident management (Mission Control) tasks.</summary>
        public static readonly Brush BrushMissionControl = Frozen(Color.FromRgb(0x9B, 0x4F, 0xB8));

        private static Brush Frozen(Color color)
        {
            var brush = new SolidColorBrush(color);
            brush.Freeze();
            return brush;
        }
    }
}
