/*
 * Follows the dispose pattern without holding any resource: both Dispose paths only set a flag,
 * and the public Dispose also suppresses finalization.
 */
using System;

namespace Lantedor.Sentinel.DeviceExtension
{
    internal class TDeviceSpecificConfig : IDisposable
    {
        private bool m_fDisposed;

        public TDeviceSpecificConfig()
        {
        }

        public void Dispose()
        {
            // Dispose(true) sets this flag, so repeat calls do nothing.
            if (!m_fDisposed)
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        ~TDeviceSpecificConfig()
        {
            Dispose(false);
        }

        void Dispose(bool fDisposing)
        {
            m_fDisposed = true;
        }
    }
}
