using System;
using TelroTo.Common;

namespace TelroTo.Business.Model.Serialization.SecurityCenter
{
    /// <summary>
    /// Identity and version data of the system; a null CollectionPolicy means no value was given.
    /// </summary>
    public class SystemInformation
    {
        public string DirectoryVersion { get; set; }
        public string Version { get; set; }
        public string SystemId { get; set; }
        public string DirectoryId { get; set; }
        public string Directory { get; set; }
        public CollectionPolicy? CollectionPolicy { get; set; }
    }
}
