using System;

namespace TelroTo.Modules.Core.Models
{
    /// <summary>
    /// A product installed on this machine, as the update service knows it.
    /// </summary>
    public class Product
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public Version Version { get; set; }
        public Uri InstallLocation { get; set; }
    }
}
