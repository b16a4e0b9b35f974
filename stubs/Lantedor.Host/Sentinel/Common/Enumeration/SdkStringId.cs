// Stand-in for the host platform's text ids of the SDK (members as the code names them). The ids are not the product's: TLanguage answers an id with its number.
namespace Lantedor.Sentinel.Common.Enumeration
{
    public enum SdkStringId
    {
        LicenseClientCount = 1,
        LicenseCameraCount = 2,
    }
}
