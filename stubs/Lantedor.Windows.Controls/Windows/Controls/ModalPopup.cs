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

        public void Close()
        {
            OnClose();
            Visibility = Visibility.Collapsed;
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
    }
}
