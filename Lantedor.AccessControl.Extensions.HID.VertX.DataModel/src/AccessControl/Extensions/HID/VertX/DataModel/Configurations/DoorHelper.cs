/*
 * Computes the 1-based door lock index and the door side (1 or 2, or 0 when there is no side) for
 * a board's output or input descriptor. It also finds the door that owns a given device. The lock
 * and side results depend only on the board type and on the output's function code or the input's
 * ID. Warnings are logged but never stop a result from being returned. The output overload of
 * GetDoorSide filters boards first, so GetDoorSideByBoard, which throws for any other board, is
 * only reached for the three boards it handles. GetAssociatedDoor walks datastore entities from
 * the extension's proxy unit through its doors and their access points to the reader devices.
 */
using System;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    public class DoorHelper
    {
        /// <summary>
        /// Returns a 1-based lock index. On IM100, SpesRm400 and SpesRp40, function code 0 gives 1
        /// and any other code gives 2. On every other board the index is function code + 1, so FC 1
        /// gives 2. An unexpected code is only logged, and only when a logger is passed.
        /// </summary>
        public static uint GetDoorLockIndex(OutputDescriptor outputDescriptor, ILogger logger = null)
        {
            if (outputDescriptor == null)
            {
                // Thrown without a parameter name.
                throw new ArgumentNullException();
            }

            switch (outputDescriptor.Board)
            {
                case BoardType.IM100:
                case BoardType.SpesRm400:
                case BoardType.SpesRp40:
                    if (outputDescriptor.FunctionCode != 0 &&
                        outputDescriptor.FunctionCode != 16 &&
                        logger != null)
                    {
                        logger.TraceInformation("Warning: Door Lock on a V100 can only be on a Door Strike output (FC 0|16)");
                    }

                    // Any code other than 0 maps to 2 here, so FC 16 and FC 5 both give 2.
                    return outputDescriptor.FunctionCode == 0
                        ? 1u
                        : 2u;

                case BoardType.VertXV200:
                    if (outputDescriptor.FunctionCode != 0 &&
                        outputDescriptor.FunctionCode != 1 &&
                        logger != null)
                    {
                        logger.TraceInformation("Warning: Door Lock on a V200 can only be on Relay #1 or 2 (FC 1|2)");
                    }

                    return (uint)(outputDescriptor.FunctionCode + 1);

                case BoardType.VertXV300:
                    // On a V300, codes 0 through 11 are accepted without a warning.
                    if ((outputDescriptor.FunctionCode < 0 ||
                         outputDescriptor.FunctionCode > 11) &&
                        logger != null)
                    {
                        logger.TraceInformation("Warning: Door Lock on a V300 can only be on Relay #1 or 2 (FC 1|2)");
                    }

                    return (uint)(outputDescriptor.FunctionCode + 1);

                default:
                    if (logger != null)
                    {
                        logger.TraceInformation(
                            "Warning: Output is linked to an unknown interface (not a V100, V200 or V300)");
                    }

                    // Unknown boards still get a result, using the same FC + 1 rule as V200 and
                    // V300.
                    return (uint)(outputDescriptor.FunctionCode + 1);
            }
        }

        /// <summary>
        /// False only for the four VertX board types listed and true for every other value,
        /// including boards this helper has no side mapping for. GetDoorSide checks this before
        /// anything else.
        /// </summary>
        public static bool CanConfigureDoorForBoard(BoardType board)
                    => board is not
                    (BoardType.VertXHarenEx32D
                        or BoardType.VertXRm400
                        or BoardType.VertXV200
                        or BoardType.VertXV300);

        /// <summary>
        /// IM100 and SpesRm400 accept function code 0 or 16, and SpesRp40 accepts only 0. Any other
        /// board passes here, so callers must limit the board first. For example, IM100 with FC 16
        /// gives true, and SpesRp40 with FC 16 gives false.
        /// </summary>
        private static bool CanGetDoorSide(OutputDescriptor outputDescriptor)
        {
            if (outputDescriptor.Board == BoardType.IM100 && 
                outputDescriptor.FunctionCode != 0 &&
                outputDescriptor.FunctionCode != 16)
            {
                return false;
            }

            if (outputDescriptor.Board == BoardType.SpesRp40)
            {
                if (outputDescriptor.FunctionCode != 0)
                {
                    return false;
                }
            }

            return outputDescriptor.Board != BoardType.SpesRm400 || 
                   outputDescriptor.FunctionCode == 0 ||
                   outputDescriptor.FunctionCode == 16;
        }


        /// <summary>
        /// For IM100 and SpesRm400, FC 0 gives side 1 and any other code gives side 2. SpesRp40 is
        /// always side 1. Any other board throws, so this must only be called after the board
        /// filter in GetDoorSide.
        /// </summary>
        private static uint GetDoorSideByBoard(OutputDescriptor outputDescriptor)
        {
            if (outputDescriptor.Board == BoardType.IM100)
            {
                if (outputDescriptor.FunctionCode == 0)
                {
                    return 1;
                }

                return 2;
            }

            if (outputDescriptor.Board == BoardType.SpesRp40)
            {
                return 1;
            }

            if (outputDescriptor.Board == BoardType.SpesRm400)
            {
                if (outputDescriptor.FunctionCode == 0)
                {
                    return 1;
                }

                return 2;
            }

            throw new Exception("The board is not supported to have Door");
        }

        /// <summary>
        /// Returns 0 for boards that cannot be configured, for boards outside IM100, SpesRp40 and
        /// SpesRm400, and for function codes CanGetDoorSide rejects. For example, SpesRm400 with FC
        /// 16 passes every check and gets side 2.
        /// </summary>
        public static uint GetDoorSide(OutputDescriptor outputDescriptor)
        {
            if (!CanConfigureDoorForBoard(outputDescriptor.Board))
            {
                return 0;
            }

            if (outputDescriptor.Board != BoardType.IM100 &&
                outputDescriptor.Board != BoardType.SpesRp40 &&
                outputDescriptor.Board != BoardType.SpesRm400)
            {
                return 0;
            }

            return CanGetDoorSide(outputDescriptor) ? GetDoorSideByBoard(outputDescriptor) : 0u;
        }


        /// <summary>
        /// Only IM100 inputs have a side. Input 12 gives 1, input 14 gives 2, and any other ID
        /// gives 0.
        /// </summary>
        public static uint GetDoorSide(InputDescriptor inputDescriptor)
        {
            if (inputDescriptor.Board != BoardType.IM100)
            {
                return 0;
            }

            if (inputDescriptor.InputID != 12 &&
                inputDescriptor.InputID != 14)
            {
                return 0;
            }

            // Only 12 or 14 can reach this point, so any ID other than 12 is 14.
            if (inputDescriptor.InputID != 12)
            {
                return 2;
            }

            return 1;
        }

        /// <summary>
        /// This method returns the side of a door associated to a door sensor on a reader 
        ///  Monitor input (door open status) is valid but exit button must return an undefined side (0)
        /// </summary>
        /// <param name="inputDescriptor"></param>
        /// <returns></returns>
        public static uint GetDoorSideFromDoorMonitorInput(InputDescriptor inputDescriptor)
        {
            // Same 12 → 1 and 14 → 2 mapping as the input overload, extended to VertXRm400 and
            // SpesRm400. SpesRp40 returns side 1 whatever the input ID. Any other board or ID
            // gives 0.
            switch (inputDescriptor.Board)
            {
                case BoardType.SpesRp40:
                    return 1;

                case BoardType.IM100:
                case BoardType.VertXRm400:
                    if (inputDescriptor.InputID == 12)
                    {
                        return 1;
                    }
                    if (inputDescriptor.InputID == 14)
                    {
                        return 2;
                    }
                    return 0;

                case BoardType.SpesRm400:
                    if (inputDescriptor.InputID == 12)
                    {
                        return 1;
                    }
                    if (inputDescriptor.InputID == 14)
                    {
                        return 2;
                    }
                    return 0;

                default:
                    return 0;
            }
        }

        /// <summary>The device of the door's buzzer access point, or Guid.Empty when the door or its buzzer is missing.</summary>
        public static Guid GetBuzzerDeviceGuid(Guid doorGuid, IDatastoreProxy proxy)
        {
            // Only the entity lookups are null-tolerant; proxy itself is dereferenced directly.
            var buzzer = proxy.EntityManager.GetEntity<IBODoor>(doorGuid)?.Buzzer;
            return buzzer?.Device ?? Guid.Empty;
        }

        /// <summary>
        /// Null arguments throw. A missing proxy, proxy unit, door list or descriptor returns null
        /// instead. Doors are searched in the proxy unit's order, and the first door with an access
        /// point whose reader matches the device is returned.
        /// </summary>
        public static IBODoor GetAssociatedDoor(ExtensionBase extension, IDevice device)
        {
            if (extension == null)
            {
                throw new ArgumentNullException(nameof(extension));
            }

            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }

            var proxy = extension.DSProxy;
            if (proxy == null)
            {
                return null;
            }
            var em = proxy.EntityManager;

            var proxyUnit = extension.ProxyUnit;

            if (proxyUnit == null)
            {
                return null;
            }

            var listOfDoors = proxyUnit.Doors;
            // An empty door list returns before the descriptor is read.
            if (listOfDoors.Count <1)
            {
                return null;
            }

            var descriptor = extension.DeviceExtensionDescriptor;

            if (descriptor == null)
            {
                return null;
            }
            // The device's runtime type is passed to the XML rebuild so each reader's stored
            // device is rebuilt as the same kind of object before the UniqueID comparison.
            var type = device.GetType();
            var uniqueID = device.UniqueID;

            foreach (var doorUid in listOfDoors)
            {
                var door = em.GetEntity<IBODoor>(doorUid);
                if (door == null)
                {
                    continue;
                }

                foreach (var accessPointUid in door.Children)
                {
                    var accessPoint = em.GetEntity<IBOAccessPoint>(accessPointUid);
                    // Access points with no device assigned cannot match and are skipped.
                    if (accessPoint == null || accessPoint.Device == Guid.Empty)
                    {
                        continue;
                    }

                    var reader = em.GetEntity<IBODevice>(accessPoint.Device);
                    if (reader == null)
                    {
                        continue;
                    }

                    // Each reader's XmlData is rebuilt on every visit, and the match uses UniqueID
                    // alone.
                    var deviceFromXml = descriptor.BuildDeviceFromXml(reader.XmlData, type);
                    if (deviceFromXml == null || deviceFromXml.UniqueID != uniqueID)
                    {
                        continue;
                    }

                    // The first match wins; doors and access points after it are not examined.
                    return door;
                }
            }

            return null;
        }
    }
}
