namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// Reads how to reach and log on to a unit from its stored descriptor XML.
    /// </summary>
    public interface IAuthenticationInfoAccessor
    {
        TalrorixAuthenticationInfo GetAuthenticationInfo(string specificExtensionXml);
    }
}
