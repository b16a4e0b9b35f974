// Stand-in for the host platform's manifest of Active Directory conflict resolutions, saved as XML.
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Lantedor.Platform.Common.Core.ExternalSystem
{
    public class ActiveDirectoryConflictManifest
    {
        public List<ActiveDirectoryConflictEntry> Conflicts { get; set; } = new List<ActiveDirectoryConflictEntry>();

        public void AddConflict(ActiveDirectoryConflictEntry entry)
        {
            Conflicts.Add(entry);
        }

        public void SaveToFile(string filename)
        {
            using (var stream = File.Create(filename))
            {
                new XmlSerializer(typeof(ActiveDirectoryConflictManifest)).Serialize(stream, this);
            }
        }
    }
}
