// Stand-in for the host platform's PIN (keypad) credential: the digits typed.
using System;
using Lantedor.Sentinel.Common.Interfaces.Credentials;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Credentials
{
    public class TKeypad : ICredential
    {
        public TKeypad(string code) { Code = code; }
        public string Code { get; }
        public CredentialType CredentialType => CredentialType.Keypad;
        public string DebugString => "PIN";
        public object Clone() => new TKeypad(Code);
    }
}
