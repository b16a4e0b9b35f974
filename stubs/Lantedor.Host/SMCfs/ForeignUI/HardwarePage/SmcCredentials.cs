// Stand-in for the host platform's F# hardware page library (Lantedor.SMCfs.ForeignUI.HardwarePage): how to reach a unit's web pages.
using System;
using Microsoft.FSharp.Core;

namespace Lantedor.SMCfs.ForeignUI.HardwarePage
{
    public sealed class SmcCredentials
    {
        public SmcCredentials(Uri requestBase, string username, string password, FSharpOption<string> pinnedPublicKey)
        {
            RequestBase = requestBase;
            Username = username;
            Password = password;
            PinnedPublicKey = pinnedPublicKey;
        }

        public Uri RequestBase { get; }
        public string Username { get; }
        public string Password { get; }
        public FSharpOption<string> PinnedPublicKey { get; }
    }
}
