using System.Windows.Threading;

namespace Lantedor.Sdk.Media.Extension.Engines
{
    /// <summary>
    /// Defines a media extension engine.
    /// </summary>
    internal interface IExtensionEngine
    {
        /// <summary>
        /// Attaches the extension.
        /// </summary>
        void AttachExtension();

        /// <summary>
        /// Detaches the extension.
        /// </summary>
        void DetachExtension();

        /// <summary>
        /// Sets the event dispatcher.
        /// </summary>
        /// <param name="dispatcher">Dispatcher used to marshal event handler.</param>
        void SetEventDispatcher(Dispatcher dispatcher);
    }
}
