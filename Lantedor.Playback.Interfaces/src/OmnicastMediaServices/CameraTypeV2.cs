/*
 * Numbers camera kinds from 1, so the default 0 names none of them.
 */
namespace Lantedor.Playback.Interfaces.OmnicastMediaServices
{
    public enum CameraTypeV2
    {
        ManagedArchiver = 1,
        SecurityCenterArchiver,
        DirectToCloud,
    }
}
