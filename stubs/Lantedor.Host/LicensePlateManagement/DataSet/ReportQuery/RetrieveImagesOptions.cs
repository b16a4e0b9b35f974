// Stand-in for the host's Lantedor.LicensePlateManagement.DataSet.ReportQuery.RetrieveImagesOptions (which images of the plate reads a reads query brings back).
namespace Lantedor.LicensePlateManagement.DataSet.ReportQuery
{
    public enum RetrieveImagesOptions
    {
        None,
        DoNotRetrieveImages,
        RetrieveImageIfNone,
    }
}
