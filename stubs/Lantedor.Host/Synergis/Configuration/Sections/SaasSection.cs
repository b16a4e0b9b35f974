// Stand-in for the host platform's cloud settings section (read from the GeneralSettings file; defaults here).
namespace Lantedor.Synergis.Configuration.Sections
{
    public class SaasSection
    {
    }
}
