// Stand-in for Lantedor.Windows.Controls.BubblePopup (host toolkit's popup shown as a speech bubble beside its target, assembly Lantedor.Windows.Controls).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Lantedor.Windows.Controls
{
    public class BubblePopup : Popup
    {
        private object m_bubbleContent;

        /// <summary>What the bubble shows: an element as it is, anything else through a content presenter.</summary>
        public object BubbleContent
        {
            get => m_bubbleContent;
            set
            {
                m_bubbleContent = value;
                Child = value as UIElement ?? new ContentPresenter { Content = value };
            }
        }

        /// <summary>The side of <see cref="Popup.PlacementTarget"/> the bubble opens on.</summary>
        public BubblePosition DesiredPosition
        {
            get => m_desiredPosition;
            set
            {
                m_desiredPosition = value;
                Placement = value == BubblePosition.Left ? PlacementMode.Left
                    : value == BubblePosition.Right ? PlacementMode.Right
                    : PlacementMode.Bottom;
            }
        }

        private BubblePosition m_desiredPosition;

        public bool IsTopmost { get; set; }

        /// <summary>The brush the bubble's border is highlighted with.</summary>
        public System.Windows.Media.Brush Highlight { get; set; }

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            if (IsDisposed) return;
            Dispose(true);
            IsDisposed = true;
            System.GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isDisposing)
        {
        }
    
        /// <summary>Whether the popup moves itself to stay on screen.</summary>
        public bool IsAutoOffset { get; set; }

        /// <summary>Whether the bubble's arrow towards its target is shown.</summary>
        public bool IsArrowVisible { get; set; }
    }
}
