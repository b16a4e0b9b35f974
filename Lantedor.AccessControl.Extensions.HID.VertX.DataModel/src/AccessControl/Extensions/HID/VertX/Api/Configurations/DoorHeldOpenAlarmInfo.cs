/*
 * Gathers the door-held-open alarm settings of one door into an object whose values are fixed once
 * built. Construct looks up the door entity, its first input access point and that access point's
 * device. It hands the device XML to an InputDescriptor, which supplies the board, input and
 * interface. It then takes the door's DoorOpenForTooLong behavior for the enable flag and the
 * delay. GetDoorHeldStatusBit maps the board type and input number to the status bits and the
 * event ID.
 */
namespace Lantedor.AccessControl.Extensions.HID.VertX.Api.Configurations
{
    using System;
    using System.Linq;
    using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
    using Lantedor.AccessControl.Extensions.HID.VertX.DataModel;
    using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
    using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

    public class DoorHeldOpenAlarmInfo
    {
        /// <summary>
        /// Private, so instances come only from Construct, and the private setters keep the values
        /// fixed once built.
        /// </summary>
        private DoorHeldOpenAlarmInfo()
        {
        }

        public static DoorHeldOpenAlarmInfo Construct(
            ExtensionBase extension,
            Guid doorGuid)
        {
            var boor = extension.DSProxy.EntityManager.GetEntity<IBODoor>(doorGuid);
            // Only access points of type Input are considered, and the first one found is used.
            // Its Device GUID locates the device whose XML holds the input layout.
            var bOAccessPoint = boor.Children.BOEntityOfType<IBOAccessPoint>(extension.DSProxy)
                .Where(ap => ap.AccessPointType == AccessPointType.Input).FirstOrDefault();
            var bODevice = extension.DSProxy.EntityManager.GetEntity<IBODevice>(bOAccessPoint.Device);

            var inputDescriptor = new InputDescriptor()
            {
                XmlData = bODevice.XmlData
            };
            var behavior = boor.Behaviors.FirstOrDefault(x => x.BehaviorType == BehaviorType.DoorOpenForTooLong);

            // For example, a V2100 board with input 14 yields (26, 14, 1022), giving
            // DoorHeldStatusBits 26, DoorMonitorStatusBits 14 and EventId 1022.
            var status = GetDoorHeldStatusBit(inputDescriptor.Board, inputDescriptor.InputID);

            return new DoorHeldOpenAlarmInfo
            {
                InputId = inputDescriptor.InputID,
                InterfaceId = inputDescriptor.InterfaceID,
                DoorHeldStatusBits = status.Item1,
                DoorMonitorStatusBits = status.Item2,
                TriggerDoorHeldEvent = behavior.Active,
                DoorHeldEventDelay = Sentinel.Common.XmlBusinessObjects.Behavior.DoorOpenForTooLong.Deserialize(behavior.XmlData).DoorOpenedForTooLongDelay,
                EventId = status.Item3
            };
        }

        public int InputId { get; private set; }

        public int InterfaceId { get; private set; }

        public int DoorHeldStatusBits { get; private set; }

        public int DoorMonitorStatusBits { get; private set; }

        public bool TriggerDoorHeldEvent { get; private set; }

        public uint DoorHeldEventDelay { get; private set; }

        public int EventId { get; private set; }

        /// <summary>
        /// Returns (door-held bits, door-monitor bits, event ID) for a board and input pair. Any
        /// pair not listed throws, so Construct throws for such a door.
        /// </summary>
        protected static Tuple<int, int, int> GetDoorHeldStatusBit(BoardType boardType, int inputId)
        {
            switch (boardType)
            {
                case BoardType.V2100:
                    {
                        switch (inputId)
                        {
                            case 12:
                                return new Tuple<int, int, int>(24, 12, 1021);
                            case 14:
                                return new Tuple<int, int, int>(26, 14, 1022);
                            default:
                                throw new Exception(string.Format("Invalid information: board [{0}] input [{1}]", boardType, inputId));
                        }
                    }

                case BoardType.V2300:
                    {
                        switch (inputId)
                        {
                            case 12:
                                return new Tuple<int, int, int>(24, 12, 1021);
                            case 14:
                                return new Tuple<int, int, int>(26, 14, 1022);
                            default:
                                throw new Exception(string.Format("Invalid information: board [{0}] input [{1}]", boardType, inputId));
                        }
                    }

                // V2500 and V2200 share one table, which accepts only input 12.
                case BoardType.V2500:
                case BoardType.V2200:
                    {
                        switch (inputId)
                        {
                            case 12:
                                return new Tuple<int, int, int>(24, 12, 1021);
                            default:
                                throw new Exception(string.Format("Invalid information: board [{0}] input [{1}]", boardType, inputId));
                        }
                    }
            }

            // Reached for board types that have no case above.
            throw new Exception(string.Format("Invalid information: board [{0}] input [{1}]", boardType, inputId));
        }
    }
}
