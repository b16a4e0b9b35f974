// Stand-in for the host platform's named text ids of the licence options (members as the code names them). TLanguage answers a named id with its name.
namespace Lantedor.Sentinel.Resources
{
    public enum TAC_LM
    {
        Platform_Option_ArchiverEncryption,
        Platform_Option_AutoVu_MotoscanUnitCount,
        Platform_Option_AutoVu_ParkingEnforcementLight,
        Platform_Option_AuxiliaryArchiver,
        Platform_Option_CCTVKeyboards,
        Platform_Option_Camera,
        Platform_Option_CameraAudio,
        Platform_Option_CameraBlocking,
        Platform_Option_DVRInputs,
        Platform_Option_EdgeAnalytics,
        Platform_Option_EdgeRecording,
        Platform_Option_FailoverArchiver,
        Platform_Option_ForensicSearch,
        Platform_Option_HardwareDecoderUsage,
        Platform_Option_KiwiModule,
        Platform_Option_NumberOfCameraIntegrityMonitors,
        Platform_Option_PanoramicCameras,
        Platform_Option_PrivacyProtectionAndRedactionStreams,
        Platform_Option_PromotionCameras,
        Platform_Option_RestrictedCameras,
        Platform_Option_RtspStreams,
        Platform_Option_XMLImport,
        Platform_Plugin_AutoVu_Tab,
        Platform_Plugin_Omnicast_Tab,
        Plugin_AutoVuDataExporterEndpointCount,
        Plugin_AutoVuDataExporterJson2EndpointsCount,
    }
}
