/*
 * Extends the base modal popup so that it closes itself when the datastore proxy reports a
 * log-off, and so that it is hosted in an overlay adorner layer when the owner has one. Initialize
 * must run before the log-off handling works: it hands the workspace to the base, reads the proxy
 * from it, gives the popup a default owner and attaches the LoggedOff handler. Dispose with
 * disposing true detaches that handler and clears Proxy. Adding and removing the popup's presenter
 * try the overlay layer first and fall back to the base behaviour.
 */
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Windows.Controls;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using Lantedor.Platform.Windows.Controls.Overlay;
using Lantedor.Windows.Controls.WPF;
using Lantedor.Workspace;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;
using Lantedor.Sentinel.Resources;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Specialized Model Popup
    /// Registers a proxy that handles temporary or permanent disconnection.
    /// </summary>
    public class ModalPopup : Lantedor.Windows.Controls.ModalPopup
    {
        #region Properties

        /// <summary>
        /// Gets the proxy used by this user control.
        /// </summary>
        public IDatastoreProxy Proxy { get; private set; }

        /// <summary>
        /// Gets the workspace associated with this instance.
        /// </summary>
        protected Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace Workspace => base.Workspace as Epsilon.Common.Interfaces.Workspace.IWorkspace;

        #endregion Properties

        #region Event handlers

        /// <summary>
        /// Raised when the dispose method is called
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // When disposing is false, the proxy is left untouched and only the base disposal
            // runs.
            if (disposing)
            {
                // This removes the proxy's handler reference to this popup, so a later log-off no
                // longer calls Close on a disposed popup.
                UnsubscribeProxy();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Raised when the user logs off.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The arguments.</param>
        private void OnProxyLoggedOff(object sender, LoggedOffEventArgs e)
        {
            // Every log-off closes the popup, whatever the user has entered or chosen.
            Close();
        }

        #endregion Event handlers

        #region Public methods

        /// <inheritdoc cref="Lantedor.Windows.Controls.ModalPopup.Initialize(Lantedor.Workspace.IWorkspace)"/>
        public void Initialize(Lantedor.Workspace.IWorkspace workspace)
        {
            // A null workspace is rejected before anything is stored or subscribed.
            Guard.ArgumentNotNull(workspace, nameof(workspace));

            base.Initialize(workspace);

            // Workspace is base.Workspace viewed through the Epsilon interface, not the argument
            // itself, so it is read only after the base call.
            Proxy = Workspace.Proxy;
            // An owner set by the caller before Initialize is kept; only a missing owner falls
            // back to the active monitor's window.
            if (Owner == null)
            {
                Owner = Workspace.ActiveMonitor.Window;
            }
            // The handler is attached last, so it goes onto the proxy that was just stored; if
            // Proxy is null, nothing is attached.
            SubscribeProxy();
        }

        #endregion Public methods

        #region Protected methods

        /// <inheritdoc cref="Lantedor.Windows.Controls.ModalPopup.AddToAdornerLayer(UIElement, AdornerContentPresenter)"/>
        protected override bool AddToAdornerLayer(UIElement decoratorOwner, AdornerContentPresenter adornerContentPresenter)
        {
            // With a null owner there is no overlay to look up, so the base decides.
            if (decoratorOwner != null)
            {
                var overlayAdornerLayer = OverlayAdornerLayer.GetAdornerLayer(decoratorOwner);
                if (overlayAdornerLayer != null)
                {
                    // The presenter is added with int.MaxValue as the second argument.
                    overlayAdornerLayer.Add(adornerContentPresenter, int.MaxValue);

                    // Returning true reports that the presenter was placed, and the base is
                    // skipped.
                    return true;
                }
            }
            // Reached when the owner is null or has no overlay layer.
            return base.AddToAdornerLayer(decoratorOwner, adornerContentPresenter);
        }

        /// <inheritdoc cref="Lantedor.Windows.Controls.ModalPopup.RemoveFromAdornerLayer(UIElement, AdornerContentPresenter)"/>
        protected override bool RemoveFromAdornerLayer(UIElement decoratorOwner, AdornerContentPresenter adornerContentPresenter)
        {
            // Unlike adding, a null owner or presenter returns false here without consulting the
            // base.
            if (adornerContentPresenter != null && decoratorOwner != null)
            {
                var overlayAdornerLayer = OverlayAdornerLayer.GetAdornerLayer(decoratorOwner);
                if (overlayAdornerLayer != null)
                {
                    overlayAdornerLayer.Remove(adornerContentPresenter);

                    return true;
                }

                // The owner has no overlay layer, so removal is left to the base.
                return base.RemoveFromAdornerLayer(decoratorOwner, adornerContentPresenter);
            }

            return false;
        }

        /// <summary>
        /// Subscribes to the proxy.
        /// </summary>
        protected void SubscribeProxy()
        {
            // After UnsubscribeProxy clears Proxy, this becomes a no-op.
            if (Proxy != null)
            {
                Proxy.LoggedOff += OnProxyLoggedOff;
            }
        }

        /// <summary>
        /// Unsubscribes from the proxy.
        /// </summary>
        protected void UnsubscribeProxy()
        {
            if (Proxy != null)
            {
                Proxy.LoggedOff -= OnProxyLoggedOff;
                // Clearing Proxy makes a second unsubscribe harmless, and Proxy reads null
                // afterwards.
                Proxy = null;
            }
        }
        #endregion Protected methods
    }
}
