/*
 * Important and Low reuse 1 and 2, so they equal Optional and Recommended.
 */
namespace TelroTo.Business.Model.Serialization.UpdateList.V2
{
    public enum UpdateSeverity
    {
        None,
        Optional,
        Recommended,
        Critical,
        Important = 1,
        Low = 2
    }
}
