namespace Lantedor.AccessControl.Extensions.Talrorix
{
    /// <summary>
    /// Builds the custom-field policy in force (per unit version, or the union over all units).
    /// </summary>
    public interface ICustomFieldStrategyFactory
    {
        ICustomFieldToSynchronizePolicy Create();
    }
}
