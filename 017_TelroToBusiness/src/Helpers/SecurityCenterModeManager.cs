using System;
using TelroTo.Business.Model;

namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// Keeps the saved Security Center mode (standard, compact...) in line with the installed
    /// Security Center, and tells when it changed.
    /// </summary>
    public class SecurityCenterModeManager : ISecurityCenterModeManager
    {
        private readonly ISecurityCenterInfoManagerResolver _securityCenterInfoManagerResolver;
        private readonly IUpdaterServiceParameters _updaterServiceParameters;

        public SecurityCenterModeManager(ISecurityCenterInfoManagerResolver securityCenterInfoManagerResolver, IUpdaterServiceParameters updaterServiceParameters)
        {
            _securityCenterInfoManagerResolver = securityCenterInfoManagerResolver;
            _updaterServiceParameters = updaterServiceParameters;
        }

        public event EventHandler SecurityCenterModeChanged;

        /// <summary>
        /// Reads the installed Security Center's mode (first re-reading its information when
        /// asked to), saves it when it differs from the saved one and then raises
        /// SecurityCenterModeChanged.
        /// </summary>
        public void SetSecurityCenterMode(bool refreshSecurityCenterVersion = false)
        {
            var manager = _securityCenterInfoManagerResolver.Create();
            if (refreshSecurityCenterVersion)
            {
                manager.RefreshSecurityCenterInformation();
            }

            var mode = manager.GetSecurityCenterInformation()?.SecurityCenterMode ?? default;
            if (mode == _updaterServiceParameters.CurrentSecurityCenterMode)
            {
                return;
            }

            _updaterServiceParameters.SaveSecurityCenterMode(mode);
            SecurityCenterModeChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
