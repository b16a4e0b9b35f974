/*
 * Six firmware statuses; Unknown is the default value, numbered zero.
 */
namespace TelroTo.Modules.RecommendedFirmware.Business.Models
{
    public enum RecFirmwareStatus
    {
        Unknown,
        Latest,
        Optional,
        Recommended,
        Critical,
        Custom
    }
}
