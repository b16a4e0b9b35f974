namespace TelroTo.Modules.SystemReporting.Services
{
    /// <summary>
    /// Background service that uploads, on its timer, the product files listed in their signed
    /// data collection manifests.
    /// </summary>
    public interface IDataCollectionService : IService
    {
    }
}
