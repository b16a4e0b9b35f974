namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel
{
    /// <summary>
    /// Interface ids of boards that report under another board's name. No file gives their values: the
    /// compiler's numbering (the tree's own, like the other VertX codes).
    /// </summary>
    public enum BoardId
    {
        ALARM_IN,
    }
}
