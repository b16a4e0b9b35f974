/*
 * Update outcomes Success, Warning and Failure are numbered one to three after None.
 */
namespace TelroTo.Business.Model.Serialization.UpdateList.V1
{
    public enum UpdateResult
    {
        None,
        Success,
        Warning,
        Failure
    }
}
