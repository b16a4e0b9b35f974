using System;
using System.Collections.Generic;

namespace TelroTo.OnlineServiceProxy
{
    /// <summary>Checks that this machine reaches the internet.</summary>
    public interface INetworkService
    {
        bool Ping(IEnumerable<string> hostNames, TimeSpan timeout);
        bool HttpConnectionCheck(IEnumerable<string> urls);
    }
}
