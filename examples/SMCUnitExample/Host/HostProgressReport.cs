// Where the example host shows the progress of enrolling a unit: each step as a line (state, error code, text id and values).
using System;
using System.Collections.Generic;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Synergis.Common.Enumerations;

namespace SMCUnitExample.Host
{
    public sealed class HostProgressReport : ICreationProgressReport
    {
        public List<string> Steps { get; } = new List<string>();

        public void Report(string message)
        {
            lock (Steps)
                Steps.Add(message);
        }

        public void RaiseCreationProgress(ManualUnitEnrollmentState state, int errorCode, int maxSteps, int stringId, params string[] parameters)
            => Report($"{state} error={errorCode} text={stringId} {string.Join(" ", parameters ?? new string[0])}".TrimEnd());
    }
}
