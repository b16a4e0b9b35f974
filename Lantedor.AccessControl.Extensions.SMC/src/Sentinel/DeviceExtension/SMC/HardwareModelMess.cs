/*
 * Turns an SMC hardware model into device extension objects and into a hardware inventory report.
 * CreateDeviceExtensions builds input, output and reader descriptors from the model's dictionaries
 * and wraps each one in an extension, keyed by the descriptor's UniqueID. The public overload adds
 * logging and error reporting around the private one. GetHardwareInventoryFromModel merges the
 * online flags of devices and interfaces into one map and gets interface descriptors from an
 * ISMCInterfaceDescriptorFactory. Two factories are provided: a plain one, and a decorator that
 * calls the next factory and then replaces interface names with physical names from the datastore.
 */
using Lantedor.AccessControl.Common.Tools;
using Lantedor.AccessControl.Extensions.Talrorix;
using Lantedor.AccessControl.Interfaces.Devices;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
using Lantedor.Sentinel.DeviceExtension.SMC.Descriptors;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{

    static class HardwareModelMess
    {
        public static Devices CreateDeviceExtensions(ILogger logger, IRequestSender requestSender, IOutPortOfExtensionEvents eventTarget, SMCDescriptor descriptor, SMCDevicesModel model)
        {

            try
            {
                // Tracing uses ?., so it is skipped when the Debug level yields null.
                logger.Debug?.Trace("Processing hardware model response: {0} readers, {1} inputs, {2} outputs", model.Readers.Count, model.Inputs.Count, model.Outputs.Count);

                // The descriptor's SerialNumber becomes the serial of every device descriptor
                // built from the model.
                var devices = CreateDeviceExtensions(descriptor.SerialNumber, requestSender, eventTarget, descriptor, model);

                logger.Debug?.Trace("Successfully handled the hardware model");

                return devices;
            }
            catch (Exception ex)
            {
                // Failures are reported and logged, then rethrown with throw; so the caller still
                // gets the original exception and stack trace.
                Developer.RaiseAttentionWithContext(ex, "Unable to setup extension elements?");
                logger.Info?.Trace("Unable to setup extension elements, error: {0}, {1}", ex.Message, ex.StackTrace);
                throw;
            }
        }

        static Devices CreateDeviceExtensions(string serialNumber, IRequestSender requestSender, IOutPortOfExtensionEvents eventTarget, SMCDescriptor descriptor , SMCDevicesModel model)
        {

            // ToList builds each descriptor once, so the extensions below wrap exactly these
            // instances.
            var inputDescriptors = model.Inputs.Select(input => SMCInputDescriptor.CreateFromInputModel(serialNumber, input.Value)).ToList();
            var outputDescriptors = model.Outputs.Select(output => SMCOutputDescriptor.CreateFromOutputModel(serialNumber, output.Value)).ToList();
            // Only readers depend on the descriptor's mixed-mode setting; the inventory path below
            // passes false instead.
            var readerDescriptors = model.Readers.Select(reader => SMCReaderDescriptor.CreateFromReaderModel(serialNumber, reader.Value, descriptor.HandleAccessDecisionsAsMixedMode())).ToList();

            // extension elements

            var inputs = inputDescriptors.Select(desc => new SMCInputExtension(eventTarget, desc)).ToImmutableDictionary(ext => ext.Descriptor.UniqueID);

            var outputs = outputDescriptors.Select(desc => new SMCOutputExtension(requestSender, eventTarget, desc)).ToImmutableDictionary(ext => ext.Descriptor.UniqueID);

            var readers = readerDescriptors.Select(desc => new SMCReaderExtension(eventTarget, desc)).ToImmutableDictionary(ext => ext.Descriptor.UniqueID);

            return new Devices(inputs, outputs, readers);
        }

        public static ExtensionHardwareInventory GetHardwareInventoryFromModel(
                ISMCInterfaceDescriptorFactory factory,
                SMCDevicesModel hardwareInquiryResult,
                SMCInterface[] interfaceInquiryResult,
                string serialNumber)
        {
            // Only the factory is checked here. The model and the interface array are enumerated
            // directly, so they must not be null.
            Lantedor.Guard.ArgumentNotNull(factory, nameof(factory));
            // Keys are the model's dictionary keys and the interface pointers, and later writes
            // win. If an interface pointer equals a device key, the interface's IsOnline replaces
            // the device's OriginallyOnline; for example, an input "A" that was offline followed
            // by an interface "A" that is online ends as true.
            var onlineStatus = new Dictionary<string, bool>();

            foreach (var input in hardwareInquiryResult.Inputs)
            {
                onlineStatus[input.Key] = input.Value.OriginallyOnline;
            }

            foreach (var output in hardwareInquiryResult.Outputs)
            {
                onlineStatus[output.Key] = output.Value.OriginallyOnline;
            }

            foreach (var reader in hardwareInquiryResult.Readers)
            {
                onlineStatus[reader.Key] = reader.Value.OriginallyOnline;
            }

            foreach (var iface in interfaceInquiryResult)
            {
                onlineStatus[iface.Pointer] = iface.IsOnline;
            }

            // The factory decides how the interface descriptors are built; with the fixup
            // decorator, they carry names from the datastore.
            var isocHardware = factory.GetDescriptors(interfaceInquiryResult);

            // Devices lists inputs, then outputs, then readers, each built with the serial passed
            // in. Readers always get false for mixed mode here, unlike in CreateDeviceExtensions.
            return new ExtensionHardwareInventory()
            {
                Devices = hardwareInquiryResult.Inputs
                        .Select(m => new ExtensionHardwareInventory.ExtensionDeviceItem() { Descriptor = SMCInputDescriptor.CreateFromInputModel(serialNumber, m.Value) })
                        .Concat(
                        hardwareInquiryResult.Outputs
                        .Select(m => new ExtensionHardwareInventory.ExtensionDeviceItem() { Descriptor = SMCOutputDescriptor.CreateFromOutputModel(serialNumber, m.Value) }))
                        .Concat(
                        hardwareInquiryResult.Readers
                        .Select(m => new ExtensionHardwareInventory.ExtensionDeviceItem() { Descriptor = SMCReaderDescriptor.CreateFromReaderModel(serialNumber, m.Value, false) })),
                InterfaceModules = isocHardware.Select(iface => new ExtensionHardwareInventory.ExtensionInterfaceItem()
                {
                    InterfaceType = iface.RawInterfaceType,
                    InterfaceModuleInfo = iface
                }),
                Connected = onlineStatus
            };
        }

        /// <summary>
        /// Maps each interface to a descriptor with CreateFromInterfaceModel, one for one and in
        /// the same order.
        /// </summary>
        internal class SMCInterfaceDescriptorFactoryNormal : ISMCInterfaceDescriptorFactory
        {
            public SMCInterfaceModuleDescriptor[] GetDescriptors(SMCInterface[] ifaces)
            {
                return ifaces.Select(SMCInterfaceModuleDescriptor.CreateFromInterfaceModel).ToArray();
            }
        }

        /// <summary>
        /// Decorator that delegates to the next factory and then renames descriptors whose
        /// interface it finds in the datastore.
        /// </summary>
        internal class SMCInterfaceDescriptorFixupInterfaceNames : ISMCInterfaceDescriptorFactory
        {
            public SMCInterfaceDescriptorFixupInterfaceNames(ISMCInterfaceDescriptorFactory next, IDatastoreProxy proxy)
            {
                this.m_next = next;
                this.m_proxy = proxy;
            }

            public SMCInterfaceModuleDescriptor[] GetDescriptors(SMCInterface[] ifaces)
            {
                var descriptors = m_next.GetDescriptors(ifaces);

                // Try to locate additional data in datastore
                IDatastoreProxy proxy = m_proxy;
                // A null InterfaceEntityGuid is looked up as Guid.Empty. Results that are null or
                // have no UniqueId are dropped, and the rest are keyed by UniqueId, so two
                // entities with the same UniqueId make ToDictionary throw.
                var boIfaces = descriptors.Select(iface => proxy.EntityManager.GetEntity<IBOInterfaceModule>(iface.InterfaceEntityGuid ?? Guid.Empty)).Where(x => x?.UniqueId != null).ToDictionary(d => d.UniqueId);
                if (boIfaces.Any())
                {
                    foreach (var descriptor in descriptors)
                    {
                        // Matching compares the descriptor's InterfaceUniqueId with the entity's
                        // UniqueId, not the entity guid used for the lookup. Descriptors without a
                        // match keep the name given by the next factory.
                        if (boIfaces.TryGetValue(descriptor.InterfaceUniqueId, out var boIface))
                        {
                            // This changes the descriptor objects that the next factory returned.
                            descriptor.InterfaceName = boIface.PhysicalName;
                        }
                    }                    
                }
                return descriptors.ToArray();
            }

            readonly IDatastoreProxy m_proxy;
            readonly ISMCInterfaceDescriptorFactory m_next;
        }
    }
}
