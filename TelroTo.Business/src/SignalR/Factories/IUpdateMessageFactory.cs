/*
 * Declares a factory method that builds an UpdateMessage from slave product update information and
 * the master's additional information given as string key/value pairs.
 */
using System.Collections.Generic;
using TelroTo.Business.Model.ProductModels;
using TelroTo.Business.Model.SignalR.Master;

namespace TelroTo.Business.SignalR.Factories
{
    public interface IUpdateMessageFactory
    {
        UpdateMessage GetUpdateMessage(SlaveProductUpdateInformations slaveProductUpdates,
            Dictionary<string, string> masterAdditionalInformation);
    }
}
