// Stand-in for the host platform's PIN (keypad) credential.
using System;
using Lantedor.Sentinel.Common.Interfaces.Credentials;

namespace Lantedor.Sentinel.Credentials
{
    public class TKeypad : ICredential
    {
        public TKeypad(uint pin) { Pin = pin; }
        public uint Pin { get; }
        public string DebugString => "PIN";
        public object Clone() => new TKeypad(Pin);
    }
}
