using Lantedor.Archiver.Common.CamFiles;

namespace Lantedor.UnitAssistant.Enrollment.Interface.Products
{
    /// <summary>
    /// Interface for product types manager
    /// </summary>
    public interface IVideoUnitProductTypeProvider : IProductTypeProvider
    {
        /// <summary>
        /// Gets the cam file for the generic product for the given manufacturer
        /// </summary>
        string GetGenericCamFile(string manufacturer);

        /// <summary>
        /// Gets the cam2 file for the generic plus product for the given manufacturer
        /// </summary>
        AddGenericPlusUnitXMLConfig GetGenericPlusCam2File(string manufacturer);
    }
}
