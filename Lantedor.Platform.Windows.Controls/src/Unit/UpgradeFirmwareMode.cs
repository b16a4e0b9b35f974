namespace Lantedor.Platform.Windows.Controls.Unit
{
    /// <summary>
    /// Where a firmware upgrade dialog takes the firmware from: whether a recommended version is known (and chosen)
    /// and whether a file was picked.
    /// </summary>
    public enum UpgradeFirmwareMode
    {
        NoRecommendationAvailableNoFileSelected,
        NoRecommendationAvailableFileSelected,
        RecommendationNotAvailableNoFileSelected,
        RecommendationNotAvailableFileSelected,
        RecommendedAvailableAndSelected,
        RecommendedAvailableButUpgradeFromFileAndFileSelected
    }
}
