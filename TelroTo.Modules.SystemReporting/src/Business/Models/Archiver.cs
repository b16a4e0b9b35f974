/*
 * Extends Role with one flag and inherits Id, RoleTypeId and Type.
 */
namespace TelroTo.Modules.SystemReporting.Business.Models
{
    public class Archiver : Role
    {
        public bool IsVideoWatermarking { get; set; }
    }
}
