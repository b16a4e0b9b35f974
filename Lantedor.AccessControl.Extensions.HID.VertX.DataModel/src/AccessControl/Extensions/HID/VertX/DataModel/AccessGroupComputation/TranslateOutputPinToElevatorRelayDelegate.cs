namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.AccessGroupComputation
{
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

    /// <summary>
    /// Returns the properly formatted DeviceId and DeviceKey for elevator control of a non-paired device output pin.
    /// </summary>
    public delegate RelayInfo TranslateOutputPinToElevatorRelayDelegate(IBODevice boOutput);
}
