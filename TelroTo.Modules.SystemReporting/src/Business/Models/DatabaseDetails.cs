/*
 * Three free-form strings about the database, used in InventoryReport.DatabaseDetails.
 */
namespace TelroTo.Modules.SystemReporting.Business.Models
{
    public class DatabaseDetails
    {
        public string ServerVersion { get; set; }

        public string DatabaseVersion { get; set; }

        public string ExtraInfo { get; set; }
    }
}
