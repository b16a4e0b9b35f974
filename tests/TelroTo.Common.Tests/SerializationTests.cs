/*
 * Exercises the versioned XML serializer and the settings manager built on it, using a
 * proxy-settings fixture in two file versions and one business type. Each file class carries
 * VersionedProxySettingsSerializable with its version; the serializer writes that number as a
 * version attribute and, when reading, upgrades older files along the AutoMapper chain set up in
 * the static constructor. ProxySettingsManager reads Proxy.xml from a folder and maps the newest
 * version to ProxySettings. Each test instance gets its own temporary folder, deleted in Dispose.
 */
using System;
using System.IO;
using System.Xml.Linq;
using System.Xml.Serialization;
using AutoMapper;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Managers;
using TelroTo.Common.Xml.Serializers;
using TelroTo.Common.Xml.Serializers.Attributes;
using TelroTo.Common.Xml.Serializers.Exceptions;
using Xunit;

namespace TelroTo.Common.Tests
{
    /// <summary>
    /// Marks the classes of the proxy-settings file family; each class states its own Version.
    /// </summary>
    public class VersionedProxySettingsSerializableAttribute : VersionedSerializableAttribute
    {
    }

    [VersionedProxySettingsSerializable(Version = 1)]
    [XmlRoot("ProxySettings")]
    public class ProxySettingsV1
    {
        public string Address { get; set; }
    }

    [VersionedProxySettingsSerializable(Version = 2)]
    [XmlRoot("ProxySettings")]
    public class ProxySettingsV2
    {
        public string Host { get; set; }
        public int Port { get; set; }
    }

    public class ProxySettings
    {
        public string Host { get; set; }
        /// <summary>
        /// The default port shows whether a file has been loaded: it stays 8080 until a read
        /// succeeds.
        /// </summary>
        public int Port { get; set; } = 8080;
    }

    public class ProxySettingsManager : SettingsManager<ProxySettings, ProxySettingsV2>
    {
        public ProxySettingsManager(string folder)
            : base(new LogHelperFactory(), new MappingHelper(), CreateSerializer(), folder)
        {
        }

        protected override string SettingsFileName => "Proxy.xml";

        public static VersionedXmlSerializer CreateSerializer()
            => new VersionedXmlSerializer(new LogHelperFactory(), new SerializationManager(), new MappingHelper());
    }

    public class SerializationTests : IDisposable
    {
        /// <summary>
        /// A GUID in the folder name keeps test instances and leftover folders from colliding.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "TelroTo.Common.Tests." + Guid.NewGuid());

        /// <summary>
        /// Mapper.Initialize configures the static AutoMapper instance for the whole process, so it
        /// runs once here rather than in each test.
        /// </summary>
        static SerializationTests()
        {
            // The upgrade chain V1 -> V2 and the V2 -> business mapping, as the service's profiles declare them.
            Mapper.Initialize(cfg =>
            {
                // An Address of host:81 is split at the colon into Host host and Port 81.
                cfg.CreateMap<ProxySettingsV1, ProxySettingsV2>()
                    .ForMember(d => d.Host, o => o.MapFrom(s => s.Address.Split(':')[0]))
                    .ForMember(d => d.Port, o => o.MapFrom(s => int.Parse(s.Address.Split(':')[1])));
                cfg.CreateMap<ProxySettingsV2, ProxySettings>();
            });
        }

        public SerializationTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private string FilePath => Path.Combine(_folder, "Proxy.xml");

        [Fact]
        public void Versioned_file_is_written_with_its_version_and_older_files_are_upgraded()
        {
            var serializer = ProxySettingsManager.CreateSerializer();

            serializer.Serialize(new ProxySettingsV2 { Host = "proxy.lantedor.example", Port = 3128 }, FilePath);
            Assert.Equal("2", XDocument.Load(FilePath).Root.Attribute("version").Value);
            Assert.Equal(3128, serializer.Deserialize<ProxySettingsV2>(FilePath).Port);

            // A file from before versioning carries no version attribute and is read as version 1.
            new SerializationManager().SerializeToXml(new ProxySettingsV1 { Address = "old.lantedor.example:81" }, FilePath);
            var upgraded = serializer.Deserialize<ProxySettingsV2>(FilePath);

            Assert.Equal("old.lantedor.example", upgraded.Host);
            Assert.Equal(81, upgraded.Port);
        }

        [Fact]
        public void Versioned_reading_refuses_unknown_versions_and_unversioned_types()
        {
            var serializer = ProxySettingsManager.CreateSerializer();
            // No class in the family has version 3, so reading must fail with
            // MissingSerializationTypeException.
            File.WriteAllText(FilePath, "<ProxySettings version=\"3\"><Host>a</Host></ProxySettings>");

            Assert.Throws<MissingSerializationTypeException>(() => serializer.Deserialize<ProxySettingsV2>(FilePath));
            // ProxySettings carries no versioning attribute, so the serializer refuses it.
            Assert.Throws<InvalidOperationException>(() => serializer.Deserialize<ProxySettings>(FilePath));
            // A missing file reads as null rather than throwing.
            Assert.Null(serializer.Deserialize<ProxySettingsV2>(Path.Combine(_folder, "missing.xml")));
        }

        [Fact]
        public void SettingsManager_loads_the_file_and_hands_out_copies()
        {
            // The file is written as version 1, so Load takes the upgrade to V2 and then the
            // mapping to ProxySettings.
            new SerializationManager().SerializeToXml(new ProxySettingsV1 { Address = "p.lantedor.example:3128" }, FilePath);
            var manager = new ProxySettingsManager(_folder);

            Assert.Equal(8080, manager.GetSettings().Port);
            manager.Load();
            var settings = manager.GetSettings();
            // Changing the returned object must leave the manager's state alone: GetSettings hands
            // out a copy, so the port read back stays 3128.
            settings.Port = 1;

            Assert.Equal("p.lantedor.example", manager.GetSettings().Host);
            Assert.Equal(3128, manager.GetSettings().Port);
        }

        [Fact]
        public void SettingsManager_keeps_its_settings_when_the_file_is_broken_or_missing()
        {
            var manager = new ProxySettingsManager(_folder);
            manager.Load();
            Assert.Equal(8080, manager.GetSettings().Port);

            // This XML is unclosed and has a non-numeric Port; Load must absorb the failure and
            // keep the previous settings.
            File.WriteAllText(FilePath, "<ProxySettings version=\"2\"><Port>not a number</Port>");
            manager.Load();

            Assert.Equal(8080, manager.GetSettings().Port);
            // A blank folder name is refused when the manager is constructed.
            Assert.Throws<ArgumentNullException>(() => new ProxySettingsManager(" "));
        }
    }
}
