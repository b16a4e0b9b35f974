// Stand-in for the host platform's list of credentials.
using System;
using System.Collections.Generic;
using Lantedor.Sentinel.Common.Interfaces.Credentials;

namespace Lantedor.Sentinel.Credentials
{
    public class TCredentialsList : List<ICredential>
    {
    }
}
