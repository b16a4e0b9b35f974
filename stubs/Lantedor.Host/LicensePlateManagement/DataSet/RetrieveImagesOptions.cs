// Stand-in for the host's Lantedor.LicensePlateManagement.DataSet.RetrieveImagesOptions (which images of the plate reads a reads query brings back).
namespace Lantedor.LicensePlateManagement.DataSet
{
    public enum RetrieveImagesOptions
    {
        None,
        DoNotRetrieveImages,
        RetrieveImageIfNone,
    }
}
