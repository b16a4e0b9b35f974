/*
 * Identifies one backed-up machine entry by id, name and address.
 */
namespace TelroTo.Business.Model
{
    public class SlaveBackup
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Address { get; set; }
    }
}
