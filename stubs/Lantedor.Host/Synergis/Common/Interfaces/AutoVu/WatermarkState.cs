// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.AutoVu.WatermarkState (whether a read's images carry a valid watermark).
namespace Lantedor.Synergis.Common.Interfaces.AutoVu
{
    public enum WatermarkState
    {
        NotPresent,
        Valid,
        Invalid,
    }
}
