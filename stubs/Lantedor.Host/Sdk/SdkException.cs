// Stand-in for the SDK's SdkException.
using System;

namespace Lantedor.Sdk
{
    public class SdkException : Exception
    {
        public SdkException(string message) : base(message) { }
    }
}
