// Stand-in for the host platform's Lantedor.Platform.Common.WaitWindow: the one wait dialog shown while a long task runs.
using System;
using System.Windows;

namespace Lantedor.Platform.Common
{
    public sealed class WaitWindow
    {
        private Window m_dialog;

        public static WaitWindow Instance { get; } = new WaitWindow();

        /// <summary>Shows the dialog <paramref name="createDialog"/> makes, unless one is already shown.</summary>
        public void Show(Func<Window> createDialog)
        {
            if (m_dialog != null)
                return;
            m_dialog = createDialog();
            m_dialog.Show();
        }

        /// <summary>Closes the shown dialog, if any.</summary>
        public void CloseDialog()
        {
            m_dialog?.Close();
            m_dialog = null;
        }
    }
}
