// Stand-in for the host platform's analog video signal rates (50 Hz PAL, 60 Hz NTSC).
namespace Lantedor.Sentinel.Common.Config.Enumerations
{
    public enum VideoSignalRate
    {
        Rate50,
        Rate60
    }
}
