// Stand-in for the host platform's image catalogue (medium images). The host's images are not in this tree: only None.
namespace Lantedor.Sentinel.Common.Enumerations.Images
{
    public enum MediumImage
    {
        None = 0,
        Back,
        PreviousPage,
        Undefined,
        NoImage,
        Pause_m_iLight,
        Pause48,
        Rewind48,
        PlayFaster48,
        Play48,
        Synergis_Video,
        Play,
        TriggerAlarm,
    }
}
