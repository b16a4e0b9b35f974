using System;
using System.IO;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using LegacyExtension = Lantedor.Sentinel.DeviceExtension.VertX.Extension;
using SMCUnitExample.Host;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Tests
{
    /// <summary>
    /// The legacy driver of one unit as the role creates it (the example host's directory, data model and event port),
    /// not connected: the unit's files are the ones its configuration manager holds in the unit's local cache.
    /// </summary>
    public sealed class LegacyUnit : IDisposable
    {
        public LegacyUnit()
        {
            string mac = BitConverter.ToString(Guid.NewGuid().ToByteArray(), 0, 6).Replace('-', ':');
            // The unit's account, as its enrolment gives it (the stand-in cipher reads back only what this process wrote).
            var descriptor = new Descriptor(mac) { Password = "unitpass", WebAdminPassword = "unitpass" };
            var datastore = new HostDatastore(Guid.NewGuid());
            Extension = new LegacyExtension(datastore, new HostDataModel(datastore), descriptor, Events, "tests");
            Config = Extension.ConfigManager;
            Config.MacAddress = mac;
            // The unit's list of its configuration files, as the unit gives it.
            UnitFile("/mnt/flash/", "CfgFile", "# id path\niolinkerrules /mnt/data/config/iolinker\naccesslvls /mnt/data/config/accesslvls\n");
            Config.CfgFileConfig.RetrieveConfig();
        }

        public LegacyExtension Extension { get; }
        /// <summary>The port the extension hands its events to, once it processes them.</summary>
        public HostEventPort Events { get; } = new HostEventPort();
        public ConfigurationManagerBase Config { get; }

        /// <summary>Puts a file in the unit's local cache, where the configuration manager finds the unit's copy.</summary>
        public void UnitFile(string folder, string name, string content)
        {
            string local = Path.Combine(Config.TempFolder, "Cache", folder.Trim('/'), name);
            Directory.CreateDirectory(Path.GetDirectoryName(local));
            File.WriteAllText(local, content);
        }

        public void Dispose()
        {
            Extension.Dispose();
            Directory.Delete(Config.TempFolder, true);
        }
    }
}
