// Stand-in for the SDK's ReportType enumeration (the reports the code asks the ReportManager for).
namespace Lantedor.Sdk
{
    public enum ReportType
    {
        EntityConfiguration,
        Entity,
        Configuration,
        CameraConfiguration,
    }
}
