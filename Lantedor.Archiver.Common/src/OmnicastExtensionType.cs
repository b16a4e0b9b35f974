namespace Lantedor.Archiver.Common
{
    /// <summary>
    /// The video unit extensions (vendor drivers) an archiver can load; ExtensionBuilder maps each to its extension
    /// class and id.
    /// </summary>
    public enum OmnicastExtensionType
    {
        Verint,
        Bosch,
        Axis,
        Generic,
        GE,
        Sony,
        GEDVMRE,
        ACTi,
        Vivotek,
        Arecont,
        Panasonic,
        GECamPlusIP,
        GEMegapixel,
        Lantedor,
        AutoVu,
        GECamPlus2IP,
        Pelco,
        OpteleCOM,
        GenericPlus,
        IQEye,
        UPnP,
        ZeroConf
    }
}
