/*
 * Builds lookups over the SMC device extensions (inputs, outputs, readers) and interface modules
 * of a connected unit, and also provides an accessor for the disconnected state whose every lookup
 * throws. The factory passes its logger, event target, descriptor and current request sender to
 * DeviceAccessor. DeviceAccessor creates the device extensions from the devices model and the
 * interface descriptors, then hands both to ConnectedDeviceAccessor. That accessor exposes three
 * views: extensions by descriptor, extensions by id and descriptors by id. All three resolve
 * through its own href lookups, so a string id and an href are the same key throughout.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using Lantedor.AccessControl.Extensions.Talrorix;
using Lantedor.AccessControl.Interfaces;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;
using Lantedor.Sentinel.DeviceExtension.SMC.Workflows;
using Lantedor.Utils;
using Microsoft.FSharp.Core;
using Lantedor.AccessControl.Interfaces.Devices;

namespace Lantedor.Sentinel.DeviceExtension.SMC.HardwareRepositories
{
    /// <summary>
    /// Keeps the dependencies every accessor needs and combines them with the devices model and
    /// interfaces passed to each call.
    /// </summary>
    internal class DeviceAccessorFactoryImpl : IDeviceAccessorFactory
    {
        private ILogger Logger { get; }
        private IOutPortOfExtensionEvents EventTarget { get; }
        private DescriptorSource DescriptorSource { get; }
        private ISMCInterfaceDescriptorFactory InterfaceDescriptorFactory { get; }
        private IRequestSenderProvider RequestSenderProvider { get; }

        /// <summary>
        /// RequestSender and SMCDescriptor are read from their providers at each Create call, so a
        /// later accessor picks up whatever those providers hold at that moment.
        /// </summary>
        public ConnectedDeviceAccessor Create(SMCDevicesModel devices, SMCInterface[] interfaces)
        {
            return DeviceAccessor.GetConnectedDeviceAccessor(InterfaceDescriptorFactory, Logger, RequestSenderProvider.RequestSender, EventTarget, DescriptorSource.SMCDescriptor, devices, interfaces);
        }

        public DeviceAccessorFactoryImpl(ILogger Logger, IOutPortOfExtensionEvents EventTarget, DescriptorSource descriptorSource, ISMCInterfaceDescriptorFactory InterfaceDescriptorFactory, IRequestSenderProvider RequestSenderProvider)
        {
            this.Logger = Logger;
            this.EventTarget = EventTarget;
            this.DescriptorSource = descriptorSource;
            this.InterfaceDescriptorFactory = InterfaceDescriptorFactory;
            this.RequestSenderProvider = RequestSenderProvider;
        }
    }

    internal static class DeviceAccessor
    {
        public static ConnectedDeviceAccessor GetConnectedDeviceAccessor(ISMCInterfaceDescriptorFactory interfaceDescriptorFactory, ILogger logger, IRequestSender requestSender, IOutPortOfExtensionEvents eventTarget, SMCDescriptor descriptor, SMCDevicesModel hardwareModel, IEnumerable<SMCInterface> interfaces)
        {
            // The device extensions are created from the hardware model, and the interface
            // descriptors are built separately from the interfaces, which are materialized into an
            // array once.
            Devices devices = HardwareModelMess.CreateDeviceExtensions(logger, requestSender, eventTarget, descriptor, hardwareModel);

            var descriptors = interfaceDescriptorFactory.GetDescriptors(interfaces.ToArray());
           
            // The descriptors are cast to IInterfaceModuleInfo and stored in an immutable list, so
            // this accessor's interface set is fixed once built.
            return new ConnectedDeviceAccessor(devices, EnumerableExtras.Cast<IInterfaceModuleInfo>(descriptors).ToImmutableList());
        }
    }

    /// <summary>
    /// Holds one snapshot of device extensions and interface modules and shares it among its three
    /// views. Each nested view keeps a back-reference to this object and does no lookups of its
    /// own.
    /// </summary>
    internal class ConnectedDeviceAccessor : IDeviceAccessors
    {
        public IDeviceRepository DeviceRepository { get; }
        public IExposeDeviceExtensions ExposeDeviceExtensions { get; }
        public IDeviceDescriptorRepository DescriptorRepository { get; }

        private Devices Devices { get; }
        private ImmutableList<IInterfaceModuleInfo> Interfaces { get; }

        /// <summary>
        /// Devices and Interfaces are assigned before the views are created, and the views only
        /// read them later through the back-reference.
        /// </summary>
        public ConnectedDeviceAccessor(Devices devices, ImmutableList<IInterfaceModuleInfo> interfaces)
        {
            Devices = devices;
            Interfaces = interfaces;
            ExposeDeviceExtensions = new _DeviceExtensions(this);
            var deviceRepository = new _DeviceRepository(this);
            DeviceRepository = deviceRepository;
            // The descriptor view gets the same _DeviceRepository instance, so a descriptor lookup
            // resolves the extension by id and then reads its Descriptor.
            DescriptorRepository = new _DescriptorRepository(this, deviceRepository);
        }

        /// <summary>
        /// Returns null, not an exception, when no input is registered under href. The output and
        /// reader lookups below follow the same rule.
        /// </summary>
        public SMCInputExtension TryGetInputByHref(string href)
        {
            SMCInputExtension inputExtension = null;
            Devices.Inputs.TryGetValue(href, out inputExtension);
            return inputExtension;
        }

        public SMCOutputExtension TryGetOutputByHref(string href)
        {
            SMCOutputExtension outputExtension = null;
            Devices.Outputs.TryGetValue(href, out outputExtension);
            return outputExtension;
        }

        public SMCReaderExtension TryGetReaderByHref(string href)
        {
            SMCReaderExtension readerExtension = null;
            Devices.Readers.TryGetValue(href, out readerExtension);
            return readerExtension;
        }

        /// <summary>
        /// Scans the list linearly by InterfaceUniqueId. If ids repeat, the first match wins, and
        /// null is returned when nothing matches.
        /// </summary>
        private IInterfaceModuleInfo TryGetInterfaceModuleByHref(string href)
        {       
            return Interfaces.FirstOrDefault(x => x.InterfaceUniqueId == href);
        }

        private class _DeviceExtensions : IExposeDeviceExtensions
        {
            private readonly ConnectedDeviceAccessor m_deviceStore;

            public _DeviceExtensions(ConnectedDeviceAccessor deviceStore)
            {
                m_deviceStore = deviceStore;
            }

            /// <summary>
            /// The href is taken from the descriptor only if it implements IPointable. A null
            /// descriptor, or one without IPointable, yields a null href, which is passed on to the
            /// lookup unchanged.
            /// </summary>
            public IInputExtension GetInputExtension(IInput oInputDesc)
            {
                var href = (oInputDesc as IPointable)?.Href;
                return m_deviceStore.TryGetInputByHref(href);
            }


            public IOutputExtension GetOutputExtension(IOutput oOutputDesc)
            {
                var href = (oOutputDesc as IPointable)?.Href;
                return m_deviceStore.TryGetOutputByHref(href);
            }


            public IReaderExtension GetReaderExtension(IReader oReaderDesc)
            {
                var href = (oReaderDesc as IPointable)?.Href;
                return m_deviceStore.TryGetReaderByHref(href);
            }
        }

        /// <summary>
        /// Looks up extensions by unique id, which is used directly as the href key. An id that is
        /// not found gives null.
        /// </summary>
        private class _DeviceRepository : IDeviceRepository
        {
            private readonly ConnectedDeviceAccessor m_deviceStore;

            public _DeviceRepository(ConnectedDeviceAccessor deviceStore)
            {
                m_deviceStore = deviceStore;
            }
            
            /// <summary>
            /// Uses the same href lookup as TryGetInputByHref and returns the result as the base
            /// type the repository interface requires.
            /// </summary>
            public InputExtensionBase GetInputById(string uniqueId)
            {
                return m_deviceStore.TryGetInputByHref(uniqueId);
            }

            public IInterfaceModuleInfo GetInterfaceModuleById(string uniqueId)
            {
                return m_deviceStore.TryGetInterfaceModuleByHref(uniqueId);
            }

            public OutputExtensionBase GetOutputById(string uniqueId)
            {
                return m_deviceStore.TryGetOutputByHref(uniqueId);
            }
            
            public ReaderExtensionBase GetReaderById(string uniqueId)
            {
                return m_deviceStore.TryGetReaderByHref(uniqueId);
            }
        }

        private class _DescriptorRepository : IDeviceDescriptorRepository
        {
            private readonly ConnectedDeviceAccessor m_deviceStore;
            private readonly _DeviceRepository m_deviceRepository;

            public _DescriptorRepository(ConnectedDeviceAccessor deviceStore, _DeviceRepository deviceRepository)
            {
                m_deviceStore = deviceStore;
                m_deviceRepository = deviceRepository;
            }

            /// <summary>
            /// Shares the interface-module lookup with the device repository, so both views return
            /// the same object for a given id.
            /// </summary>
            public IInterfaceModuleInfo GetInterfaceModuleDescriptorById(string uniqueId)
            {
                return m_deviceStore.TryGetInterfaceModuleByHref(uniqueId);
            }

            /// <summary>
            /// The null-conditional access means an unknown id yields a null descriptor rather than
            /// an exception. The input and output lookups below behave the same way.
            /// </summary>
            public IReader GetReaderDescriptorById(string uniqueId)
            {
                return m_deviceRepository.GetReaderById(uniqueId)?.Descriptor;
            }

            public IOutput GetOutputDescriptorById(string uniqueId)
            {
                return m_deviceRepository.GetOutputById(uniqueId)?.Descriptor;
            }

            public IInput GetInputDescriptorById(string uniqueId)
            {
                return m_deviceRepository.GetInputById(uniqueId)?.Descriptor;
            }
        }
    }

    /// <summary>
    /// Used when the unit is not connected. Every lookup on any of its three views throws
    /// InvalidOperationException, so callers must check connection state or catch the exception
    /// rather than expect null, as they would with ConnectedDeviceAccessor.
    /// </summary>
    internal class NotConnectedDeviceAccessor : IDeviceAccessors
    {
        private class _NotConnectedDescriptorRepository : IDeviceDescriptorRepository
        {
            private static void Access()
            {
            }

            public IInput GetInputDescriptorById(string uniqueId)
            {
                Access();
                throw new System.InvalidOperationException("Not connected");
            }

            public IInterfaceModuleInfo GetInterfaceModuleDescriptorById(string uniqueId)
            {
                Access();
                throw new System.InvalidOperationException("Not connected");
            }

            public IOutput GetOutputDescriptorById(string uniqueId)
            {
                Access();
                throw new System.InvalidOperationException("Not connected");
            }

            public IReader GetReaderDescriptorById(string uniqueId)
            {
                Access();
                throw new System.InvalidOperationException("Not connected");
            }
        }
        
        private class _NotConnectedDeviceRepository : IDeviceRepository
        {
            private static void Access()
            {
            }
            
            public InputExtensionBase GetInputById(string uniqueId)
            {
                Access();
                throw new System.InvalidOperationException("Not connected");
            }

            public IInterfaceModuleInfo GetInterfaceModuleById(string uniqueId)
            {
                Access();
                throw new System.InvalidOperationException("Not connected");
            }

            public OutputExtensionBase GetOutputById(string uniqueId)
            {
                Access();
                throw new System.InvalidOperationException("Not connected");
            }

            public ReaderExtensionBase GetReaderById(string uniqueId)
            {
                Access();
                throw new System.InvalidOperationException("Not connected");
            }
        }

        private class _NotConnectedNoDeviceExtensions : IExposeDeviceExtensions
        {
            private static void Access()
            {
            }

            public IInputExtension GetInputExtension(IInput oInputDesc)
            {
                Access();
                throw new System.InvalidOperationException("Not connected");
            }

            public IOutputExtension GetOutputExtension(IOutput oOutputDesc)
            {
                Access();
                throw new System.InvalidOperationException("Not connected");
            }

            public IReaderExtension GetReaderExtension(IReader oReaderDesc)
            {
                Access();
                throw new System.InvalidOperationException("Not connected");
            }
        }
        private const bool RaiseAttention = false;

        /// <summary>
        /// Each property access creates a new, stateless view object, and none of them holds device
        /// data.
        /// </summary>
        public IDeviceDescriptorRepository DescriptorRepository => new _NotConnectedDescriptorRepository();
        public IDeviceRepository DeviceRepository => new _NotConnectedDeviceRepository();

        public IExposeDeviceExtensions ExposeDeviceExtensions => new _NotConnectedNoDeviceExtensions();
    }
}
