// Where a driver reports the progress of creating (enrolling) a unit.
using System;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface ICreationProgressReport
    {
        void Report(string message);

        /// <summary>One step of a manual enrolment: its state, an error code (0 when none), the step count (-1 when
        /// unknown), the id of the text to show (0 when none) and the values it names.</summary>
        void RaiseCreationProgress(Lantedor.Synergis.Common.Enumerations.ManualUnitEnrollmentState state, int errorCode, int maxSteps, int stringId, params string[] parameters);
    }
}
