// Stand-in for the host platform's automation peers switch (Lantedor.Windows.Data.Automation).
namespace Lantedor.Windows.Data.Automation
{
    public static class AutomationPeerHelper
    {
        public static bool EnableAutomationPeers { get; set; }
    }
}
