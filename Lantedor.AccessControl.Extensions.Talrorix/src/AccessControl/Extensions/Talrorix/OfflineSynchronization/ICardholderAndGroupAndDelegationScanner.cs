namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// Cardholders, groups and visitor delegations behind one scanner.
    /// </summary>
    public interface ICardholderAndGroupAndDelegationScanner : ICardholderAndCardholderGroupScanner, IVisitorDelegationScanner
    {
    }
}
