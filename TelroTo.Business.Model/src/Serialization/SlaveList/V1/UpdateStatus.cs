/*
 * Update progress values Wait, Doing and Done are numbered one to three.
 */
namespace TelroTo.Business.Model.Serialization.SlaveList.V1
{
    public enum UpdateStatus
    {
        None,
        Wait,
        Doing,
        Done
    }
}
