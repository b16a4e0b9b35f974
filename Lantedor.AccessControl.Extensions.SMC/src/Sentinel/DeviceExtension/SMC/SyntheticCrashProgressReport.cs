/*
 * Test aid that throws when synchronization reports a chosen stage. CrashFurther arms or advances
 * the target stage. ProcessProgressReport, called with each reported stage, throws once the armed
 * stage is reached.
 */
namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Workflows;

    internal class SyntheticCrashProgressReport
    {
        private readonly List<SynchronizationStage> m_crashingStages = new List<SynchronizationStage>();

        public void CrashFurther(int advanceSteps0)
        {
            // Counts below 1, including zero and negatives, are raised to 1.
            int advanceSteps = advanceSteps0 < 1 ? 1 : advanceSteps0;
            if (!m_crashingStages.Any())
            {
                // The first call arms the first value that Enum.GetValues returns, which is
                // ordered by underlying value.
                m_crashingStages.Add(Enum.GetValues(typeof(SynchronizationStage)).OfType<SynchronizationStage>().First());
            }
            else
            {
                var progress = m_crashingStages.First();
                m_crashingStages.Remove(progress);
                // Later calls move the single armed stage forward by adding to its underlying
                // value. Example: armed at 0, CrashFurther(0) moves it to 1 and CrashFurther(3)
                // then moves it to 4. Only a reported stage with exactly that value matches.
                m_crashingStages.Add(progress + advanceSteps);
            }
        }

        public void ProcessProgressReport(SynchronizationStage stage)
        {
            if (m_crashingStages.Contains(stage))
            {
                throw new Exception($"Synthetic crash in stage {stage}!");
            }
        }
    }
}
