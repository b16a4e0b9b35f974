namespace TelroTo.Business.Model.Updates
{
    /// <summary>
    /// Available installation options for Security Center.
    /// </summary>
    public enum SecurityCenterInstallationOptions
    {
        /// <summary>
        /// Report CIP anonymously, bypassing collection policy.
        /// </summary>
        CollectionPolicy = 1 << 0,

        /// <summary>
        /// Perform SQL server 2008r2 upgrade.
        /// </summary>
        SqlUpgrade = 1 << 1,
        SupportCompatibilityWithEad = 2,
        UpgradeEmbeddedSqlDatabase = 3
    }
}
