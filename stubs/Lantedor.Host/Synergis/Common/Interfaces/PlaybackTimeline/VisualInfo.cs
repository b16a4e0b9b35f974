// Stand-in for the host platform's timeline event visual (Lantedor.Synergis.Common.Interfaces.PlaybackTimeline).
using System.Windows;
using System.Windows.Media;

namespace Lantedor.Synergis.Common.Interfaces.PlaybackTimeline
{
    public class VisualInfo
    {
        public VisualInfo(Visual visual, Size size, AlignmentX alignmentX, AlignmentY alignmentY)
        {
            Visual = visual;
            Size = size;
            AlignmentX = alignmentX;
            AlignmentY = alignmentY;
        }

        public VisualInfo(FrameworkElement visual, AlignmentX alignmentX, AlignmentY alignmentY)
            : this(visual, new Size(visual.Width, visual.Height), alignmentX, alignmentY)
        {
        }

        public Visual Visual { get; }

        public Size Size { get; }

        public AlignmentX AlignmentX { get; }

        public AlignmentY AlignmentY { get; }

        /// <summary>True when the visual keeps its own size instead of the event's span.</summary>
        public bool IsSpecificSize { get; set; }
    }
}
