namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    /// <summary>
    /// The hardware of an SMC unit by its descriptor's ExtensionSubType: the IC2500 controller is the SMCv2
    /// platform, the IM500 module the SV32 one (see EstablishConnection's hardware platform mapping).
    /// </summary>
    public enum DeviceSubType : byte
    {
        IM500 = 1,
        IC2500 = 2,
    }
}
