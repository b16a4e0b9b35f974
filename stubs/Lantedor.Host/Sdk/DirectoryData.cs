// Stand-in for the Security Center Directory that the SDK's Engine logs on to: its users and its
// entities. Nothing here is part of the real SDK. A test gives entities with Add and sets Current;
// a program run finds the directory in the XML file named by the LANTEDOR_SDK_DIRECTORY setting
// (environment variable), and changes made through the SDK are written back to that file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Lantedor.Sdk.Entities;

namespace Lantedor.Sdk
{
    [XmlRoot("directory")]
    public class DirectoryData
    {
        public const string Setting = "LANTEDOR_SDK_DIRECTORY";

        /// <summary>The directory engines of this process log on to; when null, the file named by the setting.</summary>
        public static DirectoryData Current { get; set; }

        [XmlElement("user")]
        public List<DirectoryUser> Users { get; set; } = new List<DirectoryUser>();

        [XmlElement("camera", typeof(Camera))]
        [XmlElement("analogMonitor", typeof(AnalogMonitor))]
        [XmlElement("videoUnit", typeof(VideoUnit))]
        [XmlElement("area", typeof(Area))]
        [XmlElement("partition", typeof(Partition))]
        [XmlElement("videoStream", typeof(VideoStream))]
        public List<Entity> Entities { get; set; } = new List<Entity>();

        [XmlIgnore]
        public string FilePath { get; private set; }

        public T Add<T>(T entity) where T : Entity
        {
            entity.Owner = this;
            Entities.Add(entity);
            return entity;
        }

        public Entity Find(Guid guid) => Entities.FirstOrDefault(e => e.Guid == guid);

        /// <summary>True when the directory lists no users, or one with this name and password.</summary>
        public bool Accepts(string username, string password) =>
            Users.Count == 0 || Users.Any(u => string.Equals(u.Name, username, StringComparison.OrdinalIgnoreCase) && u.Password == password);

        public static DirectoryData FromSetting()
        {
            var path = Environment.GetEnvironmentVariable(Setting);
            return string.IsNullOrEmpty(path) || !File.Exists(path) ? null : Load(path);
        }

        public static DirectoryData Load(string path)
        {
            using (var stream = File.OpenRead(path))
            {
                var data = (DirectoryData)new XmlSerializer(typeof(DirectoryData)).Deserialize(stream);
                data.FilePath = path;
                data.Entities.ForEach(e => e.Owner = data);
                return data;
            }
        }

        /// <summary>Writes the directory back to the file it came from (nothing for one given in process).</summary>
        public void Save()
        {
            if (FilePath == null)
                return;
            using (var stream = File.Create(FilePath))
                new XmlSerializer(typeof(DirectoryData)).Serialize(stream, this);
        }
    }
}
