// A driver of one unit, as the host sees it.
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    /// <summary>
    /// Implementations are IDisposable, so whoever creates one must also dispose it when the unit
    /// is no longer driven.
    /// </summary>
    public interface IDeviceExtension : IDisposable
    {
        /// <summary>
        /// This is the same port type that OutputExtensionBase enqueues its state and tamper events
        /// on, so events from every sub-driver reach the host through this one target.
        /// </summary>
        IOutPortOfExtensionEvents EventTarget { get; }

        IUnitConnectionInfo ConnectionInfo { get; }

        IDeviceExtensionDescriptor DeviceExtensionDescriptor { get; }

        /// <summary>
        /// This is nullable, so callers must handle the case where no unit GUID is set.
        /// </summary>
        Guid? UnitGuid { get; }

        Task<ExtensionConnectionResult> ConnectAsync(Guid roleAccessManager, IPAddress oLocalBindAddress,
            ICreationProgressReport progressReport, CancellationToken cancellationToken,
            ExtensionConnectionParameters parameters, bool userInitiated, bool autoDiscoveryInitiated, bool allowTakeover);

        /// <summary>
        /// The settings arrive as an XML string together with the connection info to use, and the
        /// task's bool tells the caller whether they were applied.
        /// </summary>
        Task<bool> ApplySettingsAsync(IUnitConnectionInfo connectionInfo, string strXmlData, CancellationToken cancellationToken);

        /// <summary>
        /// There is one lookup per descriptor kind, and each returns the driver for the given
        /// input, output or reader of this unit.
        /// </summary>
        IInputExtension GetInputExtension(IInput oInputDesc);

        IOutputExtension GetOutputExtension(IOutput oOutputDesc);

        IReaderExtension GetReaderExtension(IReader oReaderDesc);

        /// <summary>Releases the events held since the extension was made.</summary>
        void StartProcessingEvents();
    }
}
