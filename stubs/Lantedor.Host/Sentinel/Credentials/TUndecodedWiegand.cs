// Stand-in for the host platform's raw (undecoded) Wiegand credential: its bits and their count.
using System;
using Lantedor.Sentinel.Common.Interfaces.Credentials;

namespace Lantedor.Sentinel.Credentials
{
    public class TUndecodedWiegand : ICredential
    {
        public TUndecodedWiegand(byte[] data, int bitLength) { Data = data; BitLength = bitLength; }
        public byte[] Data { get; }
        public int BitLength { get; }
        public string DebugString => "Wiegand/" + BitLength + ":" + (Data == null ? "" : BitConverter.ToString(Data));
        public object Clone() => new TUndecodedWiegand((byte[])Data?.Clone(), BitLength);
    }
}
