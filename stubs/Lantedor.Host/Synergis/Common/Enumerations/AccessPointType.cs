// Stand-in for the host platform's access point kinds.
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum AccessPointType
    {
        None = 0,
        DoorSide,
        DoorLock,
        DoorSensor,
        Rex,
        ElevatorFloor,
        EntrySensor,
        Reader,
        IntrusionPanelArea,
        IntrusionPanelRelay,
        Webpage,
        DualMode,
        APGInput,
        Entry,
        Unlock,
        Lock,
        Door,
        Floor,
        Elevator,
        LocalRelay,
        Input,
        CardReader,
        Strike,
        Sensor,
        FloorOutput,
        RequestToExit,
        ParkingLift,
        Output,
        LockFeedback,
        Gate,
        DoorMonitor,
        DoorReaderEntryPoint,
    }
}
