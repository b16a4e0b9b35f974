namespace Lantedor.Media.Common.Hardware
{
    /// <summary>Maker of a graphics adapter.</summary>
    public enum HardwareType
    {
        Unknown = 0,
        Nvidia,
        Intel,
        Amd,
        Software,
    }
}
