/*
 * Moves this control's content into a presenter on the nearest enclosing overlay adorner layer, so
 * that layer shows the content instead of the control. When the control loads, it finds the layer
 * through an ancestor decorator, creates a presenter bound to itself, adds the presenter to the
 * layer, gives it the control's name scope and hands over the current content. Each later content
 * change is handed over the same way. If IgnoreOverlay is set before loading, or no layer is
 * found, the content stays in the control.
 */
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.Overlay
{
    public class OverlayAdornerContentControl : ContentControl
    {
        OverlayAdornerContentPresenter m_adornerContentPresenter;
        OverlayAdornerLayer m_overlayAdornerLayer;
        bool m_ignoreOverlay;

        public bool IgnoreOverlay
        {
            get { return m_ignoreOverlay; }
            set { m_ignoreOverlay = value; }
        }

        public OverlayAdornerContentControl()
        {
            Loaded += OnLoaded;
        }

        public void Reposition()
        {
            m_adornerContentPresenter?.InvalidateArrange();
        }

        public void UpdateVisibility()
        {
            m_adornerContentPresenter?.UpdateVisibility();
        }

        private void HookContent()
        {
            if (m_adornerContentPresenter != null)
            {
                var externalContent = Content;
                // Setting Content to null re-enters OnContentChanged, whose HookContent call sees
                // null content and sets the presenter's content to null; the saved element is then
                // assigned, no longer held by this control.
                Content = null;

                //We keep the possibily of directly using overlaycontentpresenter for 
                //inner content
                m_adornerContentPresenter.Content = externalContent;
            }
        }

        private void HookOverlay()
        {
            if (!m_ignoreOverlay && m_adornerContentPresenter == null)
            {
                m_overlayAdornerLayer = OverlayAdornerLayer.GetAdornerLayer(this);
                if (m_overlayAdornerLayer != null)
                {
                    m_adornerContentPresenter = new OverlayAdornerContentPresenter(this);
                    m_overlayAdornerLayer.Add(m_adornerContentPresenter);
                    NameScope.SetNameScope(m_adornerContentPresenter, NameScope.GetNameScope(this));
                    HookContent();
                }
            }
        }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            HookContent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            HookOverlay();
        }
    }
}
