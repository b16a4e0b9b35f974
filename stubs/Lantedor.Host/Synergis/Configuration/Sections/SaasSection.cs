// Stand-in for the host platform's cloud settings section (read from the GeneralSettings file; defaults here).
namespace Lantedor.Synergis.Configuration.Sections
{
    public class SaasSection
    {
        /// <summary>The folder the cloud installers are downloaded to; none by default (the caller's own folder then).</summary>
        public string DownloadFolder { get; set; }
    }
}
