/*
 * Contract for objects whose setup runs through one awaitable InitializeAsync call.
 */
namespace Lantedor.UnitAssistant.Interface.Common
{
    using System.Threading.Tasks;

    public interface IInitializable
    {
        Task InitializeAsync();
    }
}
