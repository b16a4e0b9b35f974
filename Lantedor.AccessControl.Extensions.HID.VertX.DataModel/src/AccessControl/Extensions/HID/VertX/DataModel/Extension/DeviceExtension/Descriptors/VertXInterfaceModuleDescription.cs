/*
 * Turns a VertX controller's discovered interface boards into hardware inventory items for the
 * host. CreateFromConfigManager reads the controller type from the configuration manager. For
 * board types that report no interfaces it returns an empty list. For Edge and EX400 boards it
 * projects each discovered board into an ExtensionInterfaceItem whose module info is a
 * VertXInterfaceModuleDescriptor filled once through its constructor. A separate static class
 * exposes a capability request asking whether a unit supports the EVO encryption feature.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses;
using Lantedor.AccessControl.Interfaces.AccessManager;
using Lantedor.AccessControl.Interfaces.Devices;
using static Lantedor.Sentinel.Common.Interfaces.DeviceExtension.ExtensionHardwareInventory;
using Lantedor.Synergis.Common.Config.Enumerations;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors
{
   /// <summary>
   /// Internal, so only this assembly builds descriptors; every property except InterfaceType is
   /// read-only.
   /// </summary>
   internal class VertXInterfaceModuleDescriptor : IInterfaceModuleInfo
   {
      public string InterfaceUniqueId { get; }
      public string ParentInterfaceUniqueId { get; }
      public Guid? InterfaceEntityGuid { get; }
      /// <summary>
      /// The only property with a setter, so the interface type can be changed after construction
      /// while the unique id built from the board type keeps its original text.
      /// </summary>
      public AccessControlInterfaceType InterfaceType { get; set; }
      public string InterfaceName { get; }
      public string FirmwareVersion { get; }
      public string SecurityProtocol { get; }
      public string Manufacturer { get; }
      public string IPAddress { get; }
      public string Model { get; }
      public bool IsUpgradeSupported { get; }

      /// <summary>
      /// Several string parameters sit side by side and are matched by position. Callers below pass
      /// ipAddress, manufacturer and model in that order, so swapping any of them mislabels the
      /// item without any error.
      /// </summary>
      public VertXInterfaceModuleDescriptor( string interfaceUniqueId,
                                            Guid? interfaceEntityGuid,
                                            AccessControlInterfaceType interfaceType,
                                            string interfaceName,
                                            string firmwareVersion,
                                            string securityProtocol,
                                            string ipAddress,
                                            string manufacturer,
                                            string model,
                                            bool isUpgradeSupported)
      {
         InterfaceUniqueId = interfaceUniqueId;
         InterfaceEntityGuid = interfaceEntityGuid;
         InterfaceType = interfaceType;
         InterfaceName = interfaceName;
         FirmwareVersion = firmwareVersion;
         SecurityProtocol = securityProtocol;
         Manufacturer = manufacturer;
         IPAddress = ipAddress;
         Model = model;
         IsUpgradeSupported = isUpgradeSupported;
      }

      /// <summary>
      /// Yields one inventory item per discovered interface board; plain VertX and VertX MQ report
      /// none, and an unknown board type throws.
      /// </summary>
      public static IEnumerable<ExtensionInterfaceItem> CreateFromConfigManager(ConfigurationManagerBase configManager)
      {
         // Verify
         Lantedor.Guard.ArgumentNotNull(configManager, nameof(configManager));

         // Select is lazy, so the board list is read when the caller enumerates the result, not
         // when this method returns.
         switch (configManager.ControllerType)
         {
            // Plain VertX and VertX MQ both return an empty list without reading
            // DiscoveredInterfaces.
            case BoardType.VERTX:           // VertX
            case BoardType.VERTXMQ:         // VertX MQ
               return new List<ExtensionInterfaceItem>();
            // Edge names and models come from the board's EVO module info; a board with no module
            // info gets an empty name and model.
            case BoardType.VERTXEDGE: // VertX Edge
               // The unique id joins board type and interface id, for example a board with
               // interface id 3 gives "<BoardType>_3".
               return configManager.DiscoveredInterfaces.InterfaceBoards.Select((iface) =>
                  new ExtensionInterfaceItem
                  {
                     InterfaceType = iface.BoardType.GetAccessControlInterfaceType().ToString(),
                     InterfaceModuleInfo = new VertXInterfaceModuleDescriptor(
                         string.Format("{0}_{1}", iface.BoardType, iface.InterfaceID),
                         Guid.Empty,
                         iface.BoardType.GetAccessControlInterfaceType(),
                         iface.EvoModulesInfo?.Aggregate(string.Empty, (s, emi) => string.Format("{0}-[GRP{1}][{2}]", emi.ModuleType, emi.Group, iface.InterfaceID)) ?? string.Empty, // Interface Name 
                         string.Empty, // Firmware
                         string.Empty, // Security Protocol
                         string.Empty, // iPaddress
                         "HID", // Manufacturer
                         iface.EvoModulesInfo?.Aggregate(string.Empty, (s, emi) => emi.ModuleType.ToString()) ?? string.Empty,
                         false)
                  }

               );
            // EX400 interfaces are split by id into two port pairs. An interface id of 3 is below
            // 16 and gives a name like "<BoardType>-Port 1|2-3", while id 20 gives
            // "<BoardType>-Port 3|4-20". The model is "VertX " followed by the board type.
            case BoardType.VERTXEX400:  // VertX EX400
               return configManager.DiscoveredInterfaces.InterfaceBoards.Select((iface) =>
                  new ExtensionInterfaceItem
                  {
                     InterfaceType = iface.BoardType.GetAccessControlInterfaceType().ToString(),
                     InterfaceModuleInfo = new VertXInterfaceModuleDescriptor(
                         string.Format("{0}_{1}", iface.BoardType, iface.InterfaceID),
                         Guid.Empty,
                         iface.BoardType.GetAccessControlInterfaceType(),
                         string.Format("{0}-{1}-{2}", iface.BoardType, iface.InterfaceID < 16 ? "Port 1|2" : "Port 3|4", iface.InterfaceID), // Interface Name 
                         string.Empty, // Firmware
                         string.Empty, // Security Protocol
                         string.Empty, // iPaddress
                         "HID", // Manufacturer
                         "VertX " + iface.BoardType.ToString(),
                         false)
                  }

               );
            // The method returns rather than yields, so the switch runs as soon as it is called
            // and any other board type throws at that point, before the caller enumerates
            // anything.
            default:
               throw new Exception("Unexpected Board Type");
         }
      }

   }

   /// <summary>
   /// Each capability request is created once and shared as a static readonly value.
   /// </summary>
   public static class HIDCapabilities
   {
      /// <summary>
      /// Determines if the unit supports the new VertX EVO encryption.
      /// </summary>
      public static readonly UnitCapabilityRequest EVOEncryption = UnitCapabilities.ParameterlessCapability.Create((Capabilities)36);
   }

}
