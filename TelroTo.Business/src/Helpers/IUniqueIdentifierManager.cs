/*
 * Declares one method that returns the unique identifier as a string.
 */
namespace TelroTo.Business.Helpers
{
    public interface IUniqueIdentifierManager
    {
        string GetUniqueIdentifier();
    }
}
