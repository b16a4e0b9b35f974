/*
 * Declares a disposable manager that returns SecurityCenterInformation. It offers separate refresh
 * and set steps for system information, collection policy and system id, and exposes a change
 * event.
 */
using System;
using TelroTo.Business.Model;

namespace TelroTo.Business.Helpers
{
    public interface ISecurityCenterSystemInfoManager : IDisposable
    {
        event EventHandler SecurityCenterInformationChange;

        SecurityCenterInformation GetSecurityCenterInformation();
        void RefreshSecurityCenterInformation();
        void SetSystemInformation();
        void SetCollectionPolicy();
        void SetSystemId();
    }
}
