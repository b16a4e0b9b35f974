/*
 * Declares a mode setter whose refresh flag defaults to false, plus a SecurityCenterModeChanged
 * event for subscribers.
 */
using System;

namespace TelroTo.Business.Helpers
{
    public interface ISecurityCenterModeManager
    {
        event EventHandler SecurityCenterModeChanged;

        void SetSecurityCenterMode(bool refreshSecurityCenterVersion = false);
    }
}
