namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel
{
    /// <summary>
    /// Interface ids of a VertX unit that have a meaning of their own. No file gives their values: the
    /// compiler's numbering (the tree's own, like the other VertX codes).
    /// </summary>
    public enum Interfaces
    {
        RM_DTC,
    }
}
