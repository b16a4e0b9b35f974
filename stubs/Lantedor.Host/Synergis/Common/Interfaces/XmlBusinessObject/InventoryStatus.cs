// Stand-in for the host platform's state of a parking facility inventory.
namespace Lantedor.Synergis.Common.Interfaces.XmlBusinessObject
{
    public enum InventoryStatus
    {
        InProgress,
        Complete,
        Completed = Complete,
    }
}
