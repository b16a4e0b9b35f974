/*
 * Factory contract for the self-update command that SelfUpdaterBusiness runs.
 */
namespace Lantedor.AutoUpdate.Business.Commands
{
    using TelroTo.Common.CommandStructure;

    public interface ISelfUpdaterCommandManager
    {
        #region Public Methods and Operators

        IBusinessCommand CreateSelfUpdateCommand();

        #endregion
    }
}
