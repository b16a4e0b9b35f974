// Stand-in for the host platform's automation parameters carried with a configured action.
namespace Lantedor.Synergis.Common.Interfaces.Actions
{
    public class AutomationParameters
    {
    }
}
