// Stand-in for the host platform's database configuration of a role as written in its XML configuration.
using System;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.Role
{
    public class DatabaseConfigurationXml : IDatabaseConfiguration, IEquatable<DatabaseConfigurationXml>
    {
        public string DatabaseInstance { get; set; }

        public string DatabaseName { get; set; }

        public DatabaseConfigurationXml Clone() => (DatabaseConfigurationXml)MemberwiseClone();

        IDatabaseConfiguration IDatabaseConfiguration.Clone() => Clone();

        public bool Equals(DatabaseConfigurationXml other)
            => other != null && DatabaseInstance == other.DatabaseInstance && DatabaseName == other.DatabaseName;

        public override bool Equals(object obj) => Equals(obj as DatabaseConfigurationXml);

        public override int GetHashCode() => (DatabaseInstance ?? string.Empty).GetHashCode() ^ (DatabaseName ?? string.Empty).GetHashCode();
    }
}
