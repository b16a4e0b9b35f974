using System;

namespace TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models
{
    /// <summary>
    /// The directory's server administration settings: its identity, version, language and system.
    /// </summary>
    public class ServerAdmin
    {
        public Guid Id { get; set; }
        public string DirectoryName { get; set; }
        public string SecurityCenterVersion { get; set; }
        public string Language { get; set; }
        public string SystemId { get; set; }
        public TelroTo.Common.CollectionPolicy CollectionPolicy { get; set; }
    }
}
