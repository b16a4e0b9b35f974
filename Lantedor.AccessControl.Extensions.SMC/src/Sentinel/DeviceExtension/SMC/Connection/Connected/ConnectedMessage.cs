/*
 * Defines the message types that SMCConnectionConnected receives. Each nested class carries only
 * the data its handler needs, and some carry none at all. Because ConnectedMessage is abstract,
 * every instance is one of its derived types.
 */
using Lantedor.Synergis.Common.Enumerations;
using System;
using System.Collections.Immutable;
using System.Threading.Tasks;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Connection.Connected {
    /// <summary>
    /// Messages that can be sent to <see cref="SMCConnectionConnected"/>
    /// </summary>
    internal abstract class ConnectedMessage {

        protected ConnectedMessage() {
        }

        /// <summary>
        /// Message instructing the connection to start processing events
        /// </summary>
        public class StartProcessingEventsAsync : ConnectedMessage {
            public ISMCEventProcessor EventProcessor { get; set; }
            /// <summary>
            /// The sender can await Result.Task. It completes only when the receiver sets a value,
            /// an exception or a cancellation on it.
            /// </summary>
            public TaskCompletionSource<bool> Result { get; set; }
        }

        /// <summary>
        /// Message instructing the connection to pass the specified report to unit monitoring
        /// </summary>
        public class ProcessReportedHealthReport : ConnectedMessage {
            /// <summary>
            /// Keyed by a pair of strings, with one protocol verification result item per key. The
            /// dictionary is immutable, so neither side can change it after it is sent.
            /// </summary>
            public ImmutableDictionary<Tuple<string, string>, global::SMC.Protocol.HealthReport.VerificationResultItem> HealthReportDictionary { get; set; }
        }

        /// <summary>
        /// Has the same payload shape as ProcessReportedHealthReport; the receiver tells a delta
        /// from a full report by its type alone.
        /// </summary>
        public class ProcessReportedHealthReportDelta : ConnectedMessage {
            public ImmutableDictionary<Tuple<string, string>, global::SMC.Protocol.HealthReport.VerificationResultItem> HealthReportDictionary { get; set; }
        }

        /// <summary>
        /// Carries no data; the message type alone is the instruction, as it is for ResumePolling
        /// and SuspendPolling.
        /// </summary>
        public class ProcessHasSynchronized : ConnectedMessage {
        }

        public class ResumePolling : ConnectedMessage {
        }

        public class SuspendPolling : ConnectedMessage {
        }

        /// <summary>
        /// IdBatch identifies the batch being acknowledged; ProcessMessageFailed carries the same
        /// id plus a Reason string.
        /// </summary>
        public class ProcessMessageAcked : ConnectedMessage {
            public Guid IdBatch {
                get;
                set;
            }
        }

        public class ProcessMessageFailed : ConnectedMessage {
            public Guid IdBatch {
                get;
                set;
            }
            public string Reason {
                get;
                set;
            }
        }
    }
}
