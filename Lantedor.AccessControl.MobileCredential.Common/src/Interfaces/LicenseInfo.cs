using System;

namespace Lantedor.AccessControl.MobileCredential.Common.Interfaces
{
    /// <summary>
    /// The customer's licence usage of one part number: quantities, period and the state the service reports
    /// (compare against the HidLicenseStatus constants in HIDOrigoClientProvider).
    /// </summary>
    public class LicenseInfo
    {
        public string Name { get; set; }

        public string PartNumber { get; set; }

        public int AvailableQuantity { get; set; }

        public int ConsumedQuantity { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public string State { get; set; }
    }
}
