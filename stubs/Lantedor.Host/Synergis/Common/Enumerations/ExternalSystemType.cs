// Stand-in for the host platform's kinds of external systems a federated entity comes from.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum ExternalSystemType
    {
        None,
        Partition,
        Omnicast
    }
}
