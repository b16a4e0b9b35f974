/*
 * An Update that carries instructions for running its setup silently.
 */
namespace TelroTo.Business.Model.Updates
{
    public class GenericUpdate : Update
    {
        public InstallationInstructions InstallationInstructions { get; set; }
    }
}
