/*
 * Operation subtype marking an extraction step. It adds no members beyond the ids in Operation.
 */
namespace TelroTo.Business.Model.Updates
{
    public class ExtractOperation : Operation
    {
    }
}
