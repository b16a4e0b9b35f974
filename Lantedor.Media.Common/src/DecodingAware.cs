/*
 * Records decoder selection attempts. Each decision pairs a decoder kind with a log holding an
 * allocation outcome and message lines, and an inquiry collects decisions in the order they are
 * added. The chosen decoder is read back as the latest decision whose outcome counts as selected.
 */
using Lantedor.Diagnostics.Logging;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;

namespace Lantedor.Media.Common
{
    [DataContract]
    public class DecoderSelectionLog
    {
        [DataMember] public readonly DecoderAllocationDecision Decision;
        [DataMember] public readonly string[] Log;

        public DecoderSelectionLog(DecoderAllocationDecision decision, IEnumerable<string> log)
        {
            Decision = decision;
            // ToArray enumerates the sequence once and copies it, so later changes to the caller's
            // collection do not alter this log.
            Log = log.ToArray();
        }

        public DecoderSelectionLog(DecoderAllocationDecision decision, string log)
        {
            Decision = decision;
            Log = new[] { log };
        }

        public DecoderSelectionLog(DecoderAllocationDecision decision)
        {
            Decision = decision;
            Log = new string[0];
        }

        public override string ToString()
        {
            // Produces the outcome line followed by each log entry, each entry on its own
            // tab-indented line.
            return $"Outcome: {Decision}\r\n\t" +
                   Log.StringJoin("\r\n\t");
        }
    }

    [DataContract]
    public sealed class DecoderSelectionInquiries
    {
        [DataMember] private readonly List<DecoderSelectionDecision> m_decisions;

        /// <summary>
        /// Wraps the live list without copying it, so callers see decisions added later but cannot
        /// add or remove any themselves.
        /// </summary>
        public ReadOnlyCollection<DecoderSelectionDecision> Decisions =>
            m_decisions.AsReadOnly();

        public DecoderSelectionInquiries()
        {
            m_decisions = new List<DecoderSelectionDecision>();
        }

        public void AddDecision(DecoderSelectionDecision selection)
        {
            m_decisions.Add(selection);
        }

        /// <summary>
        /// The last selected decision wins. For example, Nvidia Incompatible followed by QuickSync
        /// Selected gives QuickSync, and a list with no selected entry gives DecoderType.None.
        /// </summary>
        public DecoderType SelectedDecoderType => m_decisions.LastOrDefault(d => d.IsSelected)?.Decoder ??
                                                  DecoderType.None;
    }

    [DataContract]
    public sealed class DecoderSelectionDecision
    {
        [DataMember] public readonly DecoderType Decoder;
        [DataMember] public readonly DecoderSelectionLog DecisionLog;

        /// <summary>
        /// A Fallback outcome counts as selected, just like Selected.
        /// </summary>
        public bool IsSelected =>
            DecisionLog.Decision == DecoderAllocationDecision.Selected || DecisionLog.Decision == DecoderAllocationDecision.Fallback;

        public DecoderSelectionDecision(DecoderType decoder, DecoderSelectionLog decisionLog)
        {
            Decoder = decoder;
            DecisionLog = decisionLog;
        }

        public override string ToString()
        {
            return $"Decision for decoder {Decoder}\r\n{DecisionLog}";
        }
    }

    public static class Extensions
    {
        public static bool IsIncompatible(this DecoderAllocationDecision decision)
        {
            return decision == DecoderAllocationDecision.Incompatible;
        }
    }
}
