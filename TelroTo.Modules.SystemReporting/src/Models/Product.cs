/*
 * Installed product as this module sees it: identity, name, version and install location.
 */
using System;

namespace TelroTo.Modules.SystemReporting.Models
{
    public class Product
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public Version Version { get; set; }
        public Uri InstallLocation { get; set; }
    }
}
