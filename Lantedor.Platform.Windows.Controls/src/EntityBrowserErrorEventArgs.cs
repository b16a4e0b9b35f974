/*
 * Wraps an EntityBrowserError so event handlers can read it; the value is fixed at construction
 * and only read afterwards.
 */
using System;

namespace Lantedor.Platform.Windows.Controls
{
    public class EntityBrowserErrorEventArgs : EventArgs
    {
        private readonly EntityBrowserError m_eError;

        public EntityBrowserError Error
        {
            get { return m_eError; }
        }

        public EntityBrowserErrorEventArgs(EntityBrowserError eError)
        {
            m_eError = eError;
        }
    }
}
