/*
 * Carries a single version string.
 */
namespace TelroTo.Modules.SystemReporting.Business.Models
{
    public class SystemInfo
    {
        public string SecurityCenterVersion { get; set; }
    }
}
