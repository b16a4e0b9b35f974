/*
 * Declares an asynchronous step that sets the active proxy, a read of the active proxy as a Peer,
 * and a check of that proxy's internet connection.
 */
using System.Threading.Tasks;
using TelroTo.Business.Model;
using TelroTo.Common;
// ReSharper disable UnusedMemberInSuper.Global

namespace TelroTo.Business.Interfaces
{
    public interface IPeerFinder
    {
        Task SetActiveProxyAsync();
        Peer GetActiveProxy();
        bool IsProxyWithInternetConnection();
    }
}
