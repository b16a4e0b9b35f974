namespace TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models
{
    /// <summary>
    /// The directory database's server and schema versions, with whatever else the server adds.
    /// </summary>
    public class DirectoryDatabaseStatus
    {
        public string ServerVersion { get; set; }
        public string DatabaseVersion { get; set; }
        public object ExtraInfo { get; set; }
    }
}
