/*
 * Decides whether the upgrade can proceed from five bound values, in order: the unit list, the
 * chosen file path, the recommended version text, the availability flag and the recommended
 * option's checked state. The result is true when the recommended route is active and either a
 * unit has a package id or the version text is a real version. It is also true when a file path is
 * set while the recommended route is off.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Lantedor.Windows.Data.Converters;

namespace Lantedor.Platform.Windows.Controls.Unit
{
    /// <summary>
    /// A Converter that checks if an LPR unit type can be Firmware Upgraded.
    /// </summary>
    internal class LprUnitTypeCanUpgradeConverter : OneWayMultiValueConverter
    {
        #region Other Methods

        /// <inheritdoc />
        public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The first binding must be a List<LprUnitToUpgradeItem> and the path and version must
            // be strings, or these casts throw.
            var units = (List<LprUnitToUpgradeItem>)values[0];
            var filePath = (string)values[1];
            var recommendedVersion = (string)values[2];
            var isUpgradeFirmwareRecommendedAvailableToDownload = values[3] as bool?;
            var isUpgradeRecommendedCheckBoxChecked = values[4] as bool?;
            // Both flags must be true, and null counts as false.
            bool enableWithRecommendedVersion = (isUpgradeFirmwareRecommendedAvailableToDownload == true) && (isUpgradeRecommendedCheckBoxChecked == true);
            // If any of the unit have recommended Firmware parameters.
            bool isRecommendedFirmwareRequestComplete = units.Count > 0 && units.Any(unit => unit.RecommendedGpackId > 0) && enableWithRecommendedVersion;
            // A chosen file path counts only when the recommended route is off.
            bool selectedFileToUpgrade = !string.IsNullOrEmpty(filePath) && !enableWithRecommendedVersion;
            // We have a recommended version!
            bool recommendedFirmwareIsAvailable = !string.IsNullOrEmpty(recommendedVersion)
                                                   && !recommendedVersion.Contains(Lantedor.Sentinel.Resources.TLanguage.GetString(Lantedor.Sentinel.Resources.TID.RecommendedFirmwareLabelNone)) && enableWithRecommendedVersion;
            return isRecommendedFirmwareRequestComplete || selectedFileToUpgrade || recommendedFirmwareIsAvailable;
        }

        #endregion Other Methods
    }
}
