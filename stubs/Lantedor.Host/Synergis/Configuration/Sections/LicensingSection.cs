// Stand-in for the host platform's licensing settings section of the client configuration (whether licence and subscription notices show) (Lantedor.Synergis.Configuration.Sections.LicensingSection).
namespace Lantedor.Synergis.Configuration.Sections
{
    public class LicensingSection
    {
        /// <summary>Whether subscription expiry notices show; on unless the configuration turns them off.</summary>
        public bool ShowNotifications { get; set; } = true;
    }
}
