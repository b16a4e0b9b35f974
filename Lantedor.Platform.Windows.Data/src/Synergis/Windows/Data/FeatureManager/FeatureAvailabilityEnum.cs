namespace Lantedor.Synergis.Windows.Data.FeatureManager
{
    public  enum FeatureAvailabilityEnum
    {
        Available,      // Can be fully accessed
        BlockLicense,   // Blocked by the license
        BlockPrivilege, // Blocked by the tool privileges
        UserDisabled    // Disabled by the user
    }
}
