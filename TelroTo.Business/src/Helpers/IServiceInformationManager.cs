/*
 * Declares a single parameterless Set operation with no return value.
 */
namespace TelroTo.Business.Helpers
{
    public interface IServiceInformationManager
    {
        void Set();
    }
}
