// Stand-in for the host platform's stages of a unit's firmware upgrade.
namespace Lantedor.Platform.Common.Define
{
    public enum UpgradeState
    {
        None = 0,
        SchedulingCanceled,
    }
}
