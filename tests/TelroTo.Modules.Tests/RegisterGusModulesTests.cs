using System.IO;
using System.Linq;
using System.Xml.Linq;
using TelroTo.Common.Constants;
using TelroTo.Common.Logging;
using TelroTo.Modules.Extensions;
using Unity;
using Unity.Lifetime;
using Xunit;

namespace TelroTo.Modules.Tests
{
    /// <summary>
    /// The module configuration lives in the service's ProgramData folder and the module DLLs beside
    /// TelroTo.Modules.dll; the test keeps a file it finds there and puts it back.
    /// </summary>
    public class RegisterGusModulesTests
    {
        [Fact]
        public void Modules_are_loaded_by_file_name_as_the_configuration_enables_them()
        {
            var configurationPath = Path.Combine(GlobalConstants.GetProgramDataFolderUpdaterService(), "TelroTo.Modules.xml");
            var binFolder = Path.GetDirectoryName(typeof(Module).Assembly.Location);
            // This test assembly holds a module (SampleModule); it stands as two of the module DLLs.
            var reporting = Path.Combine(binFolder, "TelroTo.Modules.SystemReporting.dll");
            var download = Path.Combine(binFolder, "TelroTo.Modules.Download.dll");
            var saved = File.Exists(configurationPath) ? File.ReadAllText(configurationPath) : null;
            File.Copy(typeof(SampleModule).Assembly.Location, reporting, true);
            File.Copy(typeof(SampleModule).Assembly.Location, download, true);
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(configurationPath));
                File.WriteAllText(configurationPath,
                    "<ModuleConfiguration>" +
                    "<Module Assembly=\"TelroTo.Modules.Core.dll\" Enabled=\"false\" />" +
                    "<Module Assembly=\"telroto.modules.download.dll\" Enabled=\"false\" />" +
                    "<Module Assembly=\"Other.dll\" Enabled=\"true\" />" +
                    "</ModuleConfiguration>");
                IUnityContainer container = new UnityContainer();
                container.RegisterType<ILogHelperFactory, LogHelperFactory>(new ContainerControlledLifetimeManager());
                container.RegisterType<IPublisher, Publisher>(new ContainerControlledLifetimeManager());

                container.RegisterGusModules();

                // The file is rewritten with the four known modules; Core stays on, unknown ones go.
                var written = XDocument.Load(configurationPath).Root.Elements("Module")
                    .ToDictionary(m => (string)m.Attribute("Assembly"), m => (bool)m.Attribute("Enabled"));
                Assert.Equal(4, written.Count);
                Assert.True(written["TelroTo.Modules.Core.dll"]);
                Assert.True(written["TelroTo.Modules.SystemReporting.dll"]);
                Assert.True(written["TelroTo.Modules.RecommendedFirmware.dll"]);
                Assert.False(written["TelroTo.Modules.Download.dll"]);

                // Only the enabled DLL that exists was loaded; its module resolves with its resolver.
                var module = Assert.Single(container.ResolveAll<IModule>());
                Assert.Equal("SampleModule", module.Name);
                Assert.Equal(typeof(SampleModule).FullName, container.Registrations.Single(r => r.RegisteredType == typeof(IModule)).Name);
            }
            finally
            {
                if (saved != null)
                    File.WriteAllText(configurationPath, saved);
                else
                    File.Delete(configurationPath);
                File.Delete(reporting);
                File.Delete(download);
            }
        }
    }
}
