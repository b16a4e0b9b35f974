using TelroTo.Business.Model;

namespace TelroTo.Business.Managers
{
    /// <summary>The slave update services enrolled to this master, by GUS id (SlaveList.xml in the cache folder).</summary>
    public interface ISlaveManager : IEntityManager<string, Slave>
    {
    }
}
