// Stand-in for the host platform's named video resolutions (CIF family, D1, VGA).
namespace Lantedor.Sentinel.Common.Config.Enumerations
{
    public enum KnownResolutions
    {
        Unknown,
        QCif,
        HalfCif,
        Cif,
        TwoCif,
        TwoCifExp,
        TwoCifHorizontal,
        TwoCifVertical,
        FourCif,
        TwoThirdD1,
        ThreeQuarterD1,
        D1,
        Vga
    }
}
