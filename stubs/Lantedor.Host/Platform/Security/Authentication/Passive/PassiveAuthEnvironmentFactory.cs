// Stand-in for the host platform's factory of passive (browser) sign-in clients. The host's client is not in this tree.
using System;

namespace Lantedor.Platform.Security.Authentication.Passive
{
    public static class PassiveAuthEnvironmentFactory
    {
        /// <summary>The sign-in client for that authentication server: none here, so a passive sign-in fails.</summary>
        public static ILoginEnvironment CreateEnvironment(PassiveAuthInfo serverInfo, InteractiveLoginType loginType)
        {
            if (serverInfo == null)
                throw new ArgumentNullException(nameof(serverInfo));
            throw new NotSupportedException("No passive sign-in client ("  + loginType + ") in this tree.");
        }
    }
}
