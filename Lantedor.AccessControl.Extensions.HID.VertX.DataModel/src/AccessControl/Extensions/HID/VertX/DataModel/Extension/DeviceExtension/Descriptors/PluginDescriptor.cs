/*
 * Tells the device-extension host how to build the VertX driver: which descriptor and discovery
 * types to use, what its extension type code is, and which extension class to create for each unit
 * connection. GetTypeExtension chooses between the secure and the standard VertX assemblies. It
 * loads each assembly from disk only the first time it is needed, then keeps both the assembly and
 * the resolved type in instance fields. No hosting-change notifications are supplied, while
 * lifetime notifications come from the shared ExtensionHostLifetimeNotifications instance.
 */
using System;
using System.Reflection;

using Lantedor.AccessControl.Extensions;
using Lantedor.AccessControl.Interfaces.AccessManager;
using Lantedor.AccessControl.Interfaces.Devices;
using Lantedor.Diagnostics;
using Lantedor.Platform.Interfaces;
using Lantedor.ServiceModel;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension;
using Lantedor.Synergis.Common.Enumerations;

// The host's plug-in scan finds this driver by its descriptor, then takes this entry from the same assembly.
[assembly: Lantedor.Reflection.AssemblyLevelMapping(typeof(IDeviceExtensionDescriptor), typeof(Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors.Descriptor))]
[assembly: Lantedor.Reflection.AssemblyLevelMapping(typeof(IDeviceExtensionPluginDescriptor), typeof(Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors.PluginDescriptor))]

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors
{
   public class PluginDescriptor : IDeviceExtensionPluginDescriptor
   {
      public Type ExtensionDescriptorType
      {
         get { return typeof(Descriptor); }
      }

      public IHostingChangeAware HostingChangeNotifications
      {
         // Returning null means this plug-in supplies no hosting-change listener.
         get { return null; }
      }

      public byte ExtensionType
      {
         get { return (byte)Synergis.Common.Enumerations.ExtensionType.VertX; }
      }

      public Type TypeDiscovery
      {
         get { return typeof(VertXDiscovery); }
      }

      /// <summary>
      /// Chooses the secure extension only when the global VertX configuration asks for it and this
      /// unit's connection info reports secure mode; any other combination, such as config on but
      /// unit not secure, falls back to the standard extension type.
      /// </summary>
      public Type GetTypeExtension(IUnitConnectionInfo connectionInfo)
      {
         VertXInfo.VertXExtensionConnectionInfo vertxConnectionInfo = connectionInfo as VertXInfo.VertXExtensionConnectionInfo;

         bool bPartnerSystemFirmwareWantsSecureVertX = DataModel.Device_Configuration.VertXConfiguration.Config.UseSecureVertx;
         bool bConnectionInfoIndicateSecureMode = vertxConnectionInfo.SecureMode;

         if (bPartnerSystemFirmwareWantsSecureVertX && bConnectionInfoIndicateSecureMode)
         {
            // Loaded once per descriptor instance and kept, so later units of the same kind reuse
            // the assembly instead of loading it again.
            if (_secureVertxAssembly == null)
			{
               _secureVertxAssembly = Assembly.LoadFrom("Lantedor.AccessControl.Extensions.HID.VertX.Secure.dll");
			}
			// If the type name is not found, GetType returns null, so nothing useful is cached and
			// the lookup runs again on the next call.
			return _secureVertxExtensionType ?? (_secureVertxExtensionType = _secureVertxAssembly.GetType("Lantedor.AccessControl.Extensions.HID.VertX.Secure.Extension"));
         }
         else
         {
            if (_vertxAssembly == null)
			{
               _vertxAssembly = Assembly.LoadFrom("Lantedor.AccessControl.Extensions.HID.VertX.dll");
			}
			return _vertxExtensionType ?? (_vertxExtensionType = _vertxAssembly.GetType("Lantedor.Sentinel.DeviceExtension.VertX.Extension"));
         }
      }

      private Assembly _vertxAssembly;
      private Type _vertxExtensionType;
      private Assembly _secureVertxAssembly;
      private Type _secureVertxExtensionType;

      public IHostlifetimeAware HostlifetimeNotifications
      {
         get { return ExtensionHostLifetimeNotifications.Instance; }
      }
   }
}
