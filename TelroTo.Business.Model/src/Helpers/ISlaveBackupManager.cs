/*
 * Contract to back up serialized V1 master parameters, to load and list backups, and to answer
 * whether a gusId was enrolled before.
 */
namespace TelroTo.Business.Model.Helpers
{
    public interface ISlaveBackupManager
    {
        void Backup(TelroTo.Business.Model.Serialization.MasterGusParameters.V1.MasterGusParameters masterGusParameters);

        void Load();

        SlaveBackupList GetSlaveBackupList();

        bool IsWorkstationPreviouslyEnrolled(string gusId);
    }
}
