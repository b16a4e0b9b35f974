/*
 * Adds Completed 4, InProgress 5 and Preparing 6 after V1's None through Done.
 */
namespace TelroTo.Business.Model.Serialization.UpdateList.V2
{
    public enum UpdateStatus
    {
        None,
        Wait,
        Doing,
        Done,
        Completed,
        InProgress,
        Preparing
    }
}
