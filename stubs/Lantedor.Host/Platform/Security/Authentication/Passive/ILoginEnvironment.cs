// Stand-in for the host platform's client that runs a passive (browser) sign-in (Lantedor.Platform.Security.Authentication.Passive.ILoginEnvironment).
namespace Lantedor.Platform.Security.Authentication.Passive
{
    public interface ILoginEnvironment
    {
        /// <summary>The browser control the sign-in pages show in (a ChromeWebBrowser; its assembly is not referenced here).</summary>
        System.Windows.Controls.Control Browser { get; set; }

        bool SpecifyTracingIdFromClient { get; set; }

        string TracingId { get; set; }

        event System.EventHandler TestEnvironmentConfigured;

        void SetApplicationType(Lantedor.Synergis.Common.Enumerations.ApplicationType applicationType);

        void ConfigureForDirectory(string directoryHostName, int directoryPort, int directoryHttpsPort, System.Security.Cryptography.X509Certificates.X509Certificate2 directoryCertificate);

        void ConfigureTestEnvironment();

        System.Threading.Tasks.Task<PassiveAuthSignInResult> AuthenticateAsync(System.Threading.CancellationToken cancellationToken);

        void Dispose();
    }
}
