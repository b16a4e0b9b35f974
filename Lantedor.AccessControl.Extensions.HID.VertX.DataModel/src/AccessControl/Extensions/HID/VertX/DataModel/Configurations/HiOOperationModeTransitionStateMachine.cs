/*
 * Moves a VertX controller's HiO operation mode to a requested mode through the API wrapper, one
 * integer mode value at a time, polling after each command until the controller reports that step.
 * CurrentMode caches the last read and queries the controller again only when the last access was
 * not a read or that read is more than 10 seconds old. SetMode and GetMode record the access kind
 * and time that drive this cache. WaitForModeToBecomeValid and TransitionTo both block the calling
 * thread with 10-second sleeps, up to 5 minutes per step in TransitionTo.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    public class HiOOperationModeTransitionStateMachine
    {
        private readonly Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api.VertXApiBase m_vertXApiWrapper;
        /// <summary>
        /// Set by SetMode and GetMode; CurrentMode trusts its cached value only while this is Read.
        /// It starts as None, so the first CurrentMode access always queries the controller.
        /// </summary>
        private HiOOperationModeTransitionStateMachine.Operation m_lastOperation;

        private readonly Lantedor.Diagnostics.Logging.ILogger m_logger;

        /// <summary>
        /// Last mode read from the controller. CurrentMode passes this field straight to GetMode,
        /// so after a failed read it holds whatever the wrapper wrote into its out argument.
        /// </summary>
        private Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces.HiOOperationMode m_currentMode;

        /// <summary>
        /// Starts at MaxValue, so Now minus it is negative; the first read is still forced because
        /// m_lastOperation starts as None.
        /// </summary>
        private System.DateTime m_lastRead = DateTime.MaxValue;
        private System.DateTime m_lastWrite = DateTime.MinValue;
        /// <summary>
        /// Serves twice: as the time a read stays cached in CurrentMode and as the sleep between
        /// polls in WaitForModeToBecomeValid and TransitionTo.
        /// </summary>
        private readonly TimeSpan m_transitionCheckupDelay = TimeSpan.FromSeconds(10);
        /// <summary>
        /// Limit per step in TransitionTo: a step the controller does not report within this time
        /// fails the whole transition.
        /// </summary>
        private readonly TimeSpan m_maximumTransitionDelay = TimeSpan.FromMinutes(5);



        /// <summary>
        /// Values are bit sets: AlreadyAtDesiredMode (3) contains the Success bit (1), and each
        /// failure kind contains the Failure bit (65536). For example UnknownModeReported, 589824,
        /// is 0x90000 = 0x10000 | 0x80000, so testing the Success or Failure flag classifies any
        /// result.
        /// </summary>
        [Flags]
        public enum HiOOperationModeTransitionResult
        {
            Success = 1,
            AlreadyAtDesiredMode = 3,
            Failure = 65536,
            CannotTransitionFromInstallationToRunning = 196608,
            CannotTransitionFromRunningToInstallation = 327680,
            UnknownModeReported = 589824,
            UnknownModeRequested = 1114112,
        }

        /// <summary>
        /// Kind of the last controller access, used only for CurrentMode's cache decision.
        /// </summary>
        public enum Operation
        {
            None = 0, Read = 1, Write = 2,
        }

        public HiOOperationModeTransitionStateMachine(Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api.VertXApiBase vertXApiWrapper, Lantedor.Diagnostics.Logging.ILogger logger)
        {
            m_vertXApiWrapper = vertXApiWrapper;
            m_logger = logger;
        }

        public Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces.HiOOperationMode CurrentMode
        {
            get
            {
                var elapsedTimeSinceLastRead = System.DateTime.Now - m_lastRead;

                // The controller is read again when the last access was not a read, for example
                // right after SetMode, or when the cached read is older than 10 seconds. A failed
                // read still counts as a read, so its value is served for the next 10 seconds.
                if (m_lastOperation != HiOOperationModeTransitionStateMachine.Operation.Read ||
                    elapsedTimeSinceLastRead > m_transitionCheckupDelay)
                {
                    if (GetMode(out m_currentMode))
                    {
                        m_logger.TraceDebug($"CurrentMode update succeeded. Now reporting {m_currentMode} mode.");
                    }
                    else
                    {
                        m_logger.TraceDebug($"CurrentMode update FAILED!");
                    }
                }
                else
                {
                    if (m_lastOperation == HiOOperationModeTransitionStateMachine.Operation.Read)
                    {
                        m_logger.TraceDebug($"CurrentMode: Last operation was a Read, so no need to interrogate the controller again.");
                    }
                    else
                    {
                        m_logger.TraceDebug($"CurrentMode: It has been less than {m_transitionCheckupDelay} since the last read, so we won't bother the controller again.");
                    }
                }

                return m_currentMode;
            }
        }

        /// <summary>
        /// Polls every 10 seconds until a mode other than Unknown is reported or maxWait has
        /// passed, so it can overrun maxWait by up to one sleep. With a zero maxWait it does not
        /// sleep and returns after a single CurrentMode evaluation.
        /// </summary>
        public bool WaitForModeToBecomeValid(TimeSpan maxWait)
        {
            DateTime startTime = System.DateTime.Now;
            while (((System.DateTime.Now - startTime) < maxWait) &&
                   (CurrentMode == Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces.HiOOperationMode.Unknown))
            {
                m_logger.TraceDebug($"Waiting {maxWait} for mode to change to something other than Unknown");
                System.Threading.Thread.Sleep(m_transitionCheckupDelay);
            }

            return CurrentMode != Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces.HiOOperationMode.Unknown;
        }

        /// <summary>
        /// Returns true with Success or AlreadyAtDesiredMode. Otherwise it returns false, and
        /// result stays Failure unless an Unknown mode explains the failure.
        /// </summary>
        public bool TransitionTo(Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces.HiOOperationMode targetMode, out HiOOperationModeTransitionStateMachine.HiOOperationModeTransitionResult result)
        {
            result = HiOOperationModeTransitionStateMachine.HiOOperationModeTransitionResult.Failure;

            if (targetMode == Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces.HiOOperationMode.Unknown)
            {
                m_logger.TraceInformation($"HiOOperationMode unknown mode requested.");
                result = HiOOperationModeTransitionStateMachine.HiOOperationModeTransitionResult.UnknownModeRequested;
                return false;
            }

            Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces.HiOOperationMode currentMode = CurrentMode;

            if (currentMode == Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces.HiOOperationMode.Unknown)
            {
                m_logger.TraceInformation($"HiOOperationMode is in {Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces.HiOOperationMode.Unknown} mode.");
                result = HiOOperationModeTransitionStateMachine.HiOOperationModeTransitionResult.UnknownModeReported;
                return false;
            }

            if (currentMode == targetMode)
            {
                m_logger.TraceInformation($"HiOOperationMode is already in {targetMode} mode.");
                result = HiOOperationModeTransitionStateMachine.HiOOperationModeTransitionResult.AlreadyAtDesiredMode;
                return true;
            }

            List<Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces.HiOOperationMode> intermediateModes = new List<Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces.HiOOperationMode>(2);

            // This only logs; the steps actually taken come from the integer walk below.
            if (currentMode != Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces.HiOOperationMode.Installation && targetMode != Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces.HiOOperationMode.Installation)
            {
                m_logger.TraceInformation($"Warning: HiOOperationMode cannot transition directly from {currentMode} mode to {targetMode} mode. Will first transition to {Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces.HiOOperationMode.Installation} mode.");
            }

            // Every integer mode value between current and target is visited, target included.
            // Current 1 and target 3 give delta 2, sign 1, i = 1, 2, so the steps are 2 then 3.
            // Current 3 and target 1 give i = -1, -2, so the steps are 2 then 1. delta is never 0
            // here because equal modes returned above.
            int delta = ((int)targetMode) - ((int)currentMode);
            int signOfDelta = Math.Sign(delta);

            for (int i = signOfDelta; (i != delta + signOfDelta); i += signOfDelta)
            {
                intermediateModes.Add((Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces.HiOOperationMode)((int)(currentMode) + i));
            }

            foreach (HiOOperationMode stepTarget in intermediateModes)
            {
                m_logger.TraceDebug("Beginning transition from {0} to {1} mode.", currentMode, stepTarget);


            // A rejected command ends the transition at once with result Failure, leaving the
            // controller in whatever mode earlier steps reached.
            if (!SetMode(stepTarget))
            {
                m_logger.TraceInformation("Warning: Transition from {0} to {1} mode failed.", currentMode, stepTarget);
                return false;
            }

                DateTime transitionStartTime = System.DateTime.Now;

                // The first poll after SetMode is always a fresh controller query, because the
                // last operation recorded is a write.
                while ((System.DateTime.Now - transitionStartTime) < m_maximumTransitionDelay)
                {
                    m_logger.TraceDebug("Waiting {0} for transition to {1} mode to complete.", m_transitionCheckupDelay, stepTarget);
                    System.Threading.Thread.Sleep(m_transitionCheckupDelay);

                    // currentMode is updated here, so the next step's log and the check below see
                    // the mode the controller actually reached.
                    currentMode = CurrentMode;

                    if (currentMode == stepTarget)
                    {
                        break;
                    }

                    m_logger.TraceInformation("Warning: Transition to {0} mode not yet completed. {1} mode was reported.", stepTarget, currentMode);
                }

                // After 5 minutes without the step's mode, an Unknown report becomes
                // UnknownModeReported and any other mode leaves Failure.
                if (currentMode != stepTarget)
                {
                    m_logger.TraceInformation("Warning: Transition from {0} to {1} mode failed.", currentMode, stepTarget);

                    if (currentMode == HiOOperationMode.Unknown)
                    {
                        result = HiOOperationModeTransitionResult.UnknownModeReported;
                    }
                    return false;
                }
            }

            result = HiOOperationModeTransitionStateMachine.HiOOperationModeTransitionResult.Success;
            m_logger.TraceInformation("Transition to {0} mode succeeded", targetMode);
            return true;
        }

        public bool SetMode(Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces.HiOOperationMode mode)
        {
            // Recording a write makes the next CurrentMode access query the controller instead of
            // returning its cache. Success means the wrapper returned 0.
            m_lastOperation = HiOOperationModeTransitionStateMachine.Operation.Write;

            m_lastWrite = System.DateTime.Now;

            return (m_vertXApiWrapper.SetHiOOperationMode(mode) == 0);
        }

        public bool GetMode(out Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces.HiOOperationMode mode)
        {
            mode = Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces.HiOOperationMode.Unknown;

            // Recorded before the call, so even a failed read starts CurrentMode's 10-second
            // cache.
            m_lastOperation = HiOOperationModeTransitionStateMachine.Operation.Read;

            m_lastRead = System.DateTime.Now;

            return m_vertXApiWrapper.GetHiOOperationMode(out mode);
        }
    }
}
