// Stand-in for Lantedor.Windows.Controls.ModalPopup (host platform's modal popup, assembly Lantedor.Windows.Controls):
// Show makes it visible, Close hides it; derived popups hook OnShow and OnClose.
using System;
using System.Windows;

namespace Lantedor.Windows.Controls
{
    public class ModalPopup : System.Windows.Controls.ContentControl, IDisposable
    {
        public void Show()
        {
            Visibility = Visibility.Visible;
            OnShow();
        }

        public virtual void Close()
        {
            OnClose();
            Visibility = Visibility.Collapsed;
            Closed?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnShow()
        {
        }

        protected virtual void OnClose()
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>Places the popup's presenter on the owner's adorner layer; false when the owner has none.</summary>
        protected virtual bool AddToAdornerLayer(UIElement decoratorOwner, Lantedor.Windows.Controls.WPF.AdornerContentPresenter adornerContentPresenter)
        {
            var layer = decoratorOwner == null ? null : System.Windows.Documents.AdornerLayer.GetAdornerLayer(decoratorOwner);
            if (layer == null || adornerContentPresenter == null)
            {
                return false;
            }
            layer.Add(adornerContentPresenter);
            return true;
        }

        /// <summary>Takes the popup's presenter off the owner's adorner layer; false when the owner has none.</summary>
        protected virtual bool RemoveFromAdornerLayer(UIElement decoratorOwner, Lantedor.Windows.Controls.WPF.AdornerContentPresenter adornerContentPresenter)
        {
            var layer = decoratorOwner == null ? null : System.Windows.Documents.AdornerLayer.GetAdornerLayer(decoratorOwner);
            if (layer == null || adornerContentPresenter == null)
            {
                return false;
            }
            layer.Remove(adornerContentPresenter);
            return true;
        }

        /// <summary>Where a derived popup sets itself up once it has its workspace.</summary>
        protected virtual void Initialize()
        {
        }

        /// <summary>The workspace the popup shows in (set by Initialize).</summary>
        protected Lantedor.Workspace.IWorkspace Workspace { get; private set; }

        /// <summary>Attaches the popup to its workspace.</summary>
        public void Initialize(Lantedor.Workspace.IWorkspace workspace)
        {
            Workspace = workspace;
        }

        /// <summary>The element (a window or a control) the popup shows over.</summary>
        public UIElement Owner { get; set; }

        /// <summary>Raised once the popup has closed.</summary>
        public event EventHandler Closed;
    }
}
