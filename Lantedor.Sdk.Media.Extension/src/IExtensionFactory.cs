using Lantedor.Sdk.Media.Extension.Contract;

namespace Lantedor.Sdk.Media.Extension
{
    /// <summary>
    /// Factory responsible to create new Media Extension.
    /// </summary>
    internal interface IExtensionFactory
    {
        /// <summary>
        /// Creates new client extension.
        /// </summary>
        TMediaExtension Create<TMediaExtension>(IExtensionContract contract, System.Type classType, string friendlyName)
            where TMediaExtension : class, IMediaExtension;
    }
}
