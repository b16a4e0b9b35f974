// Stand-in for the host workspace's shell service: starts the product's client applications.
using System.Diagnostics;
using Lantedor.Platform.Interfaces.Security;
using Lantedor.Synergis.Common.Enumerations;
using StreamingVersion = Lantedor.Synergis.Common.Config.Define.Product.StreamingVersion;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public interface IShellService
    {
        bool StartApplication(string installLocation, ApplicationType applicationType, string arguments);

        bool StartApplication(string installLocation, ApplicationType applicationType, string directory, string arguments, StreamingVersion version);

        bool StartApplication(string installLocation, ApplicationType applicationType, string directory, ILoginCredential userCredential,
            ILoginCredential supervisorCredential, string arguments, out Process process);

        /// <summary>Whether an application of that type runs on this machine.</summary>
        bool IsApplicationRunning(ApplicationType applicationType);

        bool StartApplication(ApplicationType applicationType, string arguments);
    }
}
