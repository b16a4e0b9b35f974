// Stand-in for the host platform's unit health report.
using System;
using System.Collections.Generic;

namespace Lantedor.Platform.Common.Define
{
    public class UnitHealthReport
    {
        public List<VerificationResultItem> VerificationResults { get; set; } = new List<VerificationResultItem>();

        public class VerificationResultItem
        {
            public enum VerificationResult { Success, Warning, Error }
        }
    }
}
