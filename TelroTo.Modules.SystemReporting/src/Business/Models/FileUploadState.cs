/*
 * Upload lifecycle states; Pending is zero and so the default.
 */
namespace TelroTo.Modules.SystemReporting.Business.Models
{
    public enum FileUploadState
    {
        Pending = 0,
        Processing = 1,
        Completed = 2,
        Failed = 3,
        Cancelled = 4
    }
}
