using System;
using TelroTo.Modules.Core.Proxies.GusWebServiceProxy;

namespace TelroTo.Modules.Core.Factories
{
    public interface IGusWebServiceFactory
    {
        /// <summary>The GUS web service at the address from the settings; the caller disposes it.</summary>
        IGusWebService GetGusWebService();

        /// <summary>The GUS web service at the given address (an upload URL's server); the caller disposes it.</summary>
        IGusWebService GetGusWebService(Uri baseAddress);
    }
}
