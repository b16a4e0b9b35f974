// Stand-in for the host platform's error handling settings section (how crashes and dumps are handled).
namespace Lantedor.Configuration.Settings.Sections
{
    public class ErrorHandlingSection
    {
    }
}
