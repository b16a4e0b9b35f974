/*
 * An in-memory map, never persisted, from slave address to certificate thumbprint. Every method
 * lower-cases the address first, so lookups ignore letter case. Thumbprints and keys come back as
 * deep clones, while added thumbprints are stored as given.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Force.DeepCloner;
using TelroTo.Business.Managers;
using TelroTo.Business.Model.Recruitment;
using TelroTo.Common.Logging;

namespace TelroTo.Business.Managers
{
    public class RecruitMachineCertificateManager : IRecruitMachineCertificateManager
    {
        private readonly ILoggerHelper _logger;
        private readonly ConcurrentDictionary<string,CertificateThumbprint> _certificates;
        public RecruitMachineCertificateManager(ILogHelperFactory logHelperFactory)
        {
            _logger = logHelperFactory.CreateLoggerHelper("RecruitMachineCertificateManager");
            _certificates = new ConcurrentDictionary<string, CertificateThumbprint>();
        }

        public CertificateThumbprint GetCertificateThumbprintOrDefault(string slaveAddress)
        {
            // ToLower uses the current culture. A null address throws here.
            slaveAddress = slaveAddress.ToLower();
            _logger.TraceInformation($"Getting certificate thumbprints for %%slaveAddress: {slaveAddress}%%");
            _certificates.TryGetValue(slaveAddress, out var thumbprint);
            // An unknown address returns null.
            return thumbprint?.DeepClone();
        }

        public IEnumerable<string> GetKeys()
        {
            _logger.TraceInformation("Getting all keys from Recruit Machine Certificate Manager dictionary");
            // Returns a cloned snapshot of the keys, so later changes to the map do not show up in
            // it.
            return _certificates.Keys.DeepClone();
        }

        public bool TryAdd(string slaveAddress, CertificateThumbprint certificateThumbprint)
        {
            slaveAddress = slaveAddress.ToLower();

            _logger.TraceInformation($"Adding certificate thumbprints for %%slaveAddress: {slaveAddress}%%");
            // An address that is already present returns false and keeps the old thumbprint.
            return _certificates.TryAdd(slaveAddress, certificateThumbprint);
        }

        public bool TryRemove(string slaveAddress)
        {
            slaveAddress = slaveAddress.ToLower();

            _logger.TraceInformation($"Removing certificate thumbprints for %%slaveAddress: {slaveAddress}%%");
            return _certificates.TryRemove(slaveAddress, out _);
        }

        public void ClearAll()
        {
            _logger.TraceInformation("Clearing RecruitMachineCertificateManager dictionary");
            // Empties the whole map.
            _certificates.Clear();
        }
    }
}
