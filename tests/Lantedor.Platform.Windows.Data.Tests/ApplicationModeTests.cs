/*
 * Checks that initializing an application reads the saved mode and branding flag from
 * ApplicationMode.xml in the machine application data folder. An environment variable points that
 * folder at a fresh temporary directory, and the file is written there. A minimal
 * PlatformApplication subclass is then initialized, and its Mode and the static Branding flag are
 * compared with the file's values.
 */
using System;
using System.IO;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Windows.Data.Application;
using Lantedor.Workspace;
using Xunit;

namespace Lantedor.Platform.Windows.Data.Tests
{
    public class ApplicationModeTests
    {
        // PlatformApplication is abstract and no program of this tree derives from it: this is the shortest application.
        private sealed class SecurityDeskApplication : PlatformApplication
        {
            public override ApplicationType ApplicationType => ApplicationType.SecurityDesk;

            protected override IWorkspace CreateWorkspace() => new HostWorkspace(ApplicationType, Fake<IDatastoreProxy>.Of());

            // No screen here (Mono's Windows Forms needs a display), and the splash screen places itself on one.
            protected override Lantedor.Windows.Controls.SplashScreen CreateSplashScreen(int screenIndex, bool show) => null;
        }

        [Fact]
        public void TheApplicationStartsInTheSavedModeAndBranding()
        {
            // Set before Define.Product.MachineApplicationData is read, so that folder resolves to
            // this temporary one; the guid keeps each run's folder distinct.
            Environment.SetEnvironmentVariable("LANTEDOR_MACHINE_APPLICATION_DATA", Path.Combine(Path.GetTempPath(), "appmode-" + Guid.NewGuid().ToString("N")));
            System.IO.Directory.CreateDirectory(Define.Product.MachineApplicationData);
            var file = Path.Combine(Define.Product.MachineApplicationData, "ApplicationMode.xml");
            // Mode Server and UseBranding true are the values the assertions expect back.
            File.WriteAllText(file, "<ApplicationMode><UseBranding>true</UseBranding><Mode>Server</Mode></ApplicationMode>");
            try
            {
                var application = new SecurityDeskApplication();
                application.Initialize();

                Assert.Equal(ApplicationMode.Server, application.Mode.Mode);
                // UseBranding is static, so the value read here is process-wide, not per
                // application.
                Assert.True(Branding.UseBranding);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
