using System;
using Microsoft.Win32;
using TelroTo.Business.Model;
using TelroTo.Common;
using TelroTo.Common.Constants;
using TelroTo.Common.Helpers;

namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// Works out how Security Center is installed here (Compact when its registry key "Compact" is
    /// "1", Standard when another Security Center is installed, None otherwise), stores the mode in
    /// the updater parameters and raises SecurityCenterModeChanged when it changed.
    /// </summary>
    public class SecurityCenterModeManager : ISecurityCenterModeManager
    {
        private const string CompactKeyPath = @"Software\Wow6432Node\Lantedor\Security Center";
        private const string CompactValueName = "Compact";

        private readonly IUpdaterServiceParameters _updaterServiceParameters;
        private readonly IRegistryManager _registryManager;
        private readonly ISecurityCenterInfoManagerResolver _securityCenterInfoManagerResolver;

        public event EventHandler SecurityCenterModeChanged;

        public SecurityCenterModeManager(IUpdaterServiceParameters updaterServiceParameters, IRegistryManager registryManager,
            ISecurityCenterInfoManagerResolver securityCenterInfoManagerResolver)
        {
            _updaterServiceParameters = updaterServiceParameters;
            _registryManager = registryManager;
            _securityCenterInfoManagerResolver = securityCenterInfoManagerResolver;
        }

        public void SetSecurityCenterMode(bool refreshSecurityCenterVersion = false)
        {
            if (refreshSecurityCenterVersion)
            {
                _securityCenterInfoManagerResolver?.Create()?.RefreshSecurityCenterInformation();
            }

            var mode = GetSecurityCenterMode();
            if (mode == _updaterServiceParameters.CurrentSecurityCenterMode)
            {
                return;
            }

            _updaterServiceParameters.SaveSecurityCenterMode(mode);
            SecurityCenterModeChanged?.Invoke(this, EventArgs.Empty);
        }

        private SecurityCenterMode GetSecurityCenterMode()
        {
            if (IsCompact())
            {
                return SecurityCenterMode.Compact;
            }

            var securityCenter = _registryManager.GetLatestProductNameByProductNameRegex(GlobalConstants.LANTEDOR_SECURITY_CENTER_DISPLAY_NAME_REGEX);
            return string.IsNullOrWhiteSpace(securityCenter) ? SecurityCenterMode.None : SecurityCenterMode.Standard;
        }

        private static bool IsCompact()
        {
            try
            {
                using (var key = Registry.LocalMachine.OpenSubKey(CompactKeyPath))
                {
                    return string.Equals(key?.GetValue(CompactValueName)?.ToString(), "1", StringComparison.Ordinal);
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
