/*
 * Declares one execute method that takes a Message; its lowercase name is kept as written.
 */
using TelroTo.Business.Model.SignalR.Master;

namespace TelroTo.Business.SignalR.Hubs
{
    public interface IMasterHubClient
    {
        void execute(Message message);
    }
}
