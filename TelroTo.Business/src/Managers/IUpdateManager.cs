using TelroTo.Business.Model.Updates;

namespace TelroTo.Business.Managers
{
    /// <summary>The updates known for this machine (UpdateList.xml in the cache folder).</summary>
    public interface IUpdateManager : IEntityManager<UpdateIdentifier, Update>
    {
    }
}
