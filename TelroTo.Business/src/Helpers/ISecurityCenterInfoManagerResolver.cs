/*
 * Declares a disposable factory whose Create returns an ISecurityCenterSystemInfoManager.
 */
using System;

namespace TelroTo.Business.Helpers
{
    public interface ISecurityCenterInfoManagerResolver : IDisposable
    {
        ISecurityCenterSystemInfoManager Create();
    }
}
