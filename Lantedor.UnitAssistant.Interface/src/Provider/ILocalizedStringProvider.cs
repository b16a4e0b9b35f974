namespace Lantedor.UnitAssistant.Interface.Provider
{
    /// <summary>
    /// Localization provider
    /// </summary>
    public interface ILocalizedStringProvider
    {
        /// <summary>
        /// Get the resource string based on the provided resourceId
        /// </summary>
        /// <param name="resourceId"></param>
        /// <returns></returns>
        string GetString(int resourceId);
    }
}
