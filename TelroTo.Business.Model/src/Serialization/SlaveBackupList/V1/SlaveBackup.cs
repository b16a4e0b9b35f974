/*
 * One backup entry identified by string id, with name and address.
 */
namespace TelroTo.Business.Model.Serialization.SlaveBackupList.V1
{
    public class SlaveBackup
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
    }
}
