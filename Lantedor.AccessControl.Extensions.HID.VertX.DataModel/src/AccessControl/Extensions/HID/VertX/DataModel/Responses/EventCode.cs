namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
    /// <summary>
    /// Event codes of the unit's task messages (<see cref="EventLogMessage.EventCode"/>). No file gives their
    /// values: the compiler's numbering (the tree's own, like the other VertX codes).
    /// </summary>
    public enum EventCode : uint
    {
        TaskStarted,
    }
}
