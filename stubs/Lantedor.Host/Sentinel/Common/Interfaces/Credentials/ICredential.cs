// Stand-in for the host platform's credential contract.
using System;

namespace Lantedor.Sentinel.Common.Interfaces.Credentials
{
    public interface ICredential : ICloneable
    {
        /// <summary>A short text for logs.</summary>
        string DebugString { get; }
    }
}
