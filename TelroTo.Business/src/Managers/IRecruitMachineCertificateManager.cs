/*
 * Declares a map from slave address strings to CertificateThumbprint values. Adding and removing
 * are Try calls that return bool, and the map can list its keys and be cleared entirely.
 */
using System.Collections.Generic;
using TelroTo.Business.Model.Recruitment;

namespace TelroTo.Business.Managers
{
    public interface IRecruitMachineCertificateManager
    {
        CertificateThumbprint GetCertificateThumbprintOrDefault(string slaveAddress);
        IEnumerable<string> GetKeys();
        bool TryAdd(string slaveAddress, CertificateThumbprint certificateThumbprint);
        bool TryRemove(string slaveAddress);
        void ClearAll();
    }
}
