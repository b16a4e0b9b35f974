// Stand-in for the host platform's workspace service that activates the system's maintenance agreement (SAM) with the maker.
using System;

namespace Lantedor.Platform.License
{
    public interface ISamService
    {
        IAsyncResult BeginActivate(string systemId, string password, AsyncCallback callback, object state);

        bool EndActivate(IAsyncResult asyncResult);
    }
}
