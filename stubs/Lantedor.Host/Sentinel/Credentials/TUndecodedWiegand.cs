// Stand-in for the host platform's raw (undecoded) Wiegand credential: its bits as hexadecimal text and their count.
using System;
using Lantedor.Sentinel.Common.Interfaces.Credentials;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Credentials
{
    public class TUndecodedWiegand : ICredential
    {
        public TUndecodedWiegand(string rawData, int bitLength) { RawData = rawData; BitLength = bitLength; }
        /// <summary>The bits as hexadecimal text, right-aligned in whole bytes.</summary>
        public string RawData { get; }
        public int BitLength { get; }
        public CredentialType CredentialType => CredentialType.Card;
        public string DebugString => "Wiegand/" + BitLength + ":" + RawData;
        public object Clone() => new TUndecodedWiegand(RawData, BitLength);
    }
}
