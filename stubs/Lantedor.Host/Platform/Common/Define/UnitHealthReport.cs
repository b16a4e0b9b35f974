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
            public enum VerificationResult { Success, Warning, Error, Passed = Success, PassedWithWarnings = Warning, Failed = Error }

            public VerificationResultItem()
            {
            }

            /// <summary>Description and details are text ids (int) or plain texts; parameters likewise.</summary>
            public VerificationResultItem(VerificationResult result, object description, object details, object[] parameters)
            {
                Result = result;
                Description = description;
                Details = details;
                Parameters = parameters;
            }

            /// <summary>A result found at that time (UTC).</summary>
            public VerificationResultItem(DateTime timestamp, VerificationResult result, object description, object details, params object[] parameters)
                : this(result, description, details, parameters)
            {
                Timestamp = timestamp;
            }

            public DateTime Timestamp { get; set; }
            public VerificationResult Result { get; set; }
            public object Description { get; set; }
            public object Details { get; set; }
            public object[] Parameters { get; set; }
        }
    }
}
