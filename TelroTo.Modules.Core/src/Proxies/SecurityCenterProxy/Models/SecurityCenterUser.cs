namespace TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models
{
    /// <summary>
    /// The Security Center user a web token belongs to.
    /// </summary>
    public class SecurityCenterUser
    {
        public string Name { get; set; }
        public bool IsAdministrator { get; set; }
    }
}
