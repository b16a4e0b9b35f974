/*
 * Package item subtypes numbered from 1, so none matches the 0 that default(GpackItemSubtype) and
 * an unset field hold.
 */
namespace TelroTo.Common
{
    public enum GpackItemSubtype
    {
        SamDefault = 1,
        SecurityCenterSr = 2,
        SecurityCenterCu = 3,
        PatrollerDefault = 4,
        MobileDefault = 5,
        SecurityCenterSdkDefault = 6,
        TalrorixDefault = 7,
        AxisDefault = 8,
        OmnicastDefault = 9,
        DecisionSupportSystem = 10,
        Windows = 11,
        FirmwareDefault = 12,
        StreamvaultControlPanel = 13
    }
}
