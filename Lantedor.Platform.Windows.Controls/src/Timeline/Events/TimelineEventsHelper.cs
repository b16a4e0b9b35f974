using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Interfaces.PlaybackTimeline;

namespace Lantedor.Platform.Windows.Controls.Timeline.Events
{
    internal static class TimelineEventsHelper
    {
        /// <summary>
        /// Arrange the specified sequences.
        /// </summary>
        /// <param name="sequences">The list sequences, must be ordered by starting time ascending</param>
        /// <param name="minimumGapToEnhance">The minimum gap of video between two clips to get a gap enhancement</param>
        /// <returns>The list of sequences processed by priority, with boolean flag indicating whether the
        ///          sequence is a base enhancement timeline event or not</returns>
        internal static IEnumerable<(ITimelineEvent sequenceEvent, bool isEnhanced)> ArrangeSequences(IEnumerable<ITimelineEvent> sequences, TimeSpan minimumGapToEnhance)
        {
            var previousSequences = new LinkedList<(ITimelineEvent sequenceEvent, bool isEnhanced)>();

            // Only the leading run of the three sequence types is used; the first event of another
            // type ends the input, even if sequences follow it.
            foreach (ITimelineEvent sequence in
                     sequences.TakeWhile(s => s is SequenceEvent || s is RequestedFromLongTermStorageEvent || s is SequenceInLongTermStorageEvent)
                              .OrderBy(x => x.EventTime))
            {
                // Each event is reset before insertion, since the Except and Merge calls below
                // change events in place.
                sequence.Reset();

                var managedSequences = InsertSequence(sequence, previousSequences, minimumGapToEnhance);
                foreach (var managedSequence in managedSequences)
                {
                    yield return managedSequence;
                }
            }

            if (previousSequences.Last == null)
            {
                yield break;
            }

            // After the input ends, everything still held is flushed, merging equal neighbours and
            // including the last node.
            foreach (var managedSequence in ExtractFirstSequencesJoinedByPriority(previousSequences, previousSequences.Last, true))
            {
                yield return managedSequence;
            }
        }

        /// <summary>
        /// Inserts the sequence in the correct place depending on the priority assigned to the <see cref="SequenceEvent"/>.
        /// </summary>
        /// <param name="sequenceEvent">The sequences to be inserted.</param>
        /// <param name="previousSequences">The previous sequences stored.</param>
        /// <param name="minimumGapToEnhance">The minimum gap of video between two clips to get a gap enhancement</param>
        /// <returns>The sequence inserted / previous sequence with the extraction of a priority new sequence inserted.</returns>
        private static List<(ITimelineEvent sequenceEvent, bool isEnhanced)> InsertSequence(
            ITimelineEvent sequenceEvent,
            LinkedList<(ITimelineEvent sequenceEvent, bool isEnhanced)> previousSequences,
            TimeSpan minimumGapToEnhance)
        {
            var sequences = new List<(ITimelineEvent sequenceEvent, bool isEnhanced)>();
            if (previousSequences.Last == null)
            {
                previousSequences.AddLast((sequenceEvent, false));
                return sequences;
            }

            // A sequence that starts at or after the end of the last held one is appended;
            // otherwise it overlaps and must be placed by priority.
            if (previousSequences.Last.Value.sequenceEvent.EventTime + previousSequences.Last.Value.sequenceEvent.Duration <= sequenceEvent.EventTime)
            {
                sequences.AddRange(AddLastAndExtractFirstManagedSequences(
                                       previousSequences,
                                       sequenceEvent,
                                       minimumGapToEnhance));
            }
            else
            {
                var current = previousSequences.Last;
                // Walks back to the last held sequence that starts before the new one.
                while (current != null && current.Value.sequenceEvent.EventTime >= sequenceEvent.EventTime)
                {
                    current = current.Previous;
                }

                // Sequences before the insert point can no longer change, so they are merged and
                // released before insertion. A sequence starting no later than every held one
                // releases nothing and is placed by priority from the first held one.
                if (current != null)
                {
                    sequences.AddRange(ExtractFirstSequencesJoinedByPriority(previousSequences, current));
                }

                sequences.AddRange(InsertSequenceFromTheFirstElement(previousSequences, sequenceEvent));
            }

            return sequences;
        }

        private static List<(ITimelineEvent sequenceEvent, bool isEnhanced)> ExtractFirstSequencesJoinedByPriority(
            LinkedList<(ITimelineEvent sequenceEvent, bool isEnhanced)> sequences,
            LinkedListNode<(ITimelineEvent sequenceEvent, bool isEnhanced)> end,
            bool includeEnd = false)
        {
            var extractedSequences = new List<(ITimelineEvent sequenceEvent, bool isEnhanced)>();
            var previous = sequences.First;
            var next = previous?.Next;

            // Adjacent nodes of equal priority are merged into the earlier one; the first node of
            // a different priority is released. The end node is kept unless includeEnd is set.
            while (next != null && previous != end)
            {
                if (previous.Value.sequenceEvent.Priority == next.Value.sequenceEvent.Priority)
                {
                    previous.Value.sequenceEvent.Merge(next.Value.sequenceEvent);
                    sequences.Remove(next);
                    // If the end node was merged away, the merged node becomes the new end so the
                    // loop still stops in time.
                    if (next == end)
                    {
                        end = previous;
                    }
                }
                else
                {
                    sequences.Remove(previous);
                    extractedSequences.Add(previous.Value);
                    previous = next;
                }

                next = previous.Next;
            }

            if (includeEnd)
            {
                extractedSequences.Add(end.Value);
                sequences.Remove(end);
            }

            return extractedSequences;
        }

        private static List<(ITimelineEvent sequenceEvent, bool isEnhanced)> AddLastAndExtractFirstManagedSequences(
            LinkedList<(ITimelineEvent sequenceEvent, bool isEnhanced)> sequences,
            ITimelineEvent sequenceEvent,
            TimeSpan minimumGapToEnhance)
        {
            var managedSequences = new List<(ITimelineEvent sequenceEvent, bool isEnhanced)>();
            // Returns nothing for an empty list or a sequence that overlaps the last held one.
            if (sequences?.Last == null || sequences.Last.Value.sequenceEvent.EventTime + sequences.Last.Value.sequenceEvent.Duration > sequenceEvent.EventTime)
            {
                return managedSequences;
            }

            if (sequences.Last.Value.sequenceEvent.EventTime + sequences.Last.Value.sequenceEvent.Duration < sequenceEvent.EventTime)
            {
                var previousLast = sequences.Last.Value.sequenceEvent;

                managedSequences.AddRange(ExtractFirstSequencesJoinedByPriority(sequences, sequences.Last, true));

                // A gap event is produced only when the gap is strictly longer than
                // minimumGapToEnhance; for a 30 second limit, 30 seconds gives no gap event and 31
                // seconds gives one.
                if (sequenceEvent.EventTime - (previousLast.EventTime + previousLast.Duration) > minimumGapToEnhance)
                {
                    managedSequences.Add((new GapEnhancementEvent(
                                              sequenceEvent.Source,
                                              previousLast.EventTime + previousLast.Duration,
                                              sequenceEvent.EventTime), true));
                }

                sequences.AddLast((sequenceEvent, false));
            }
            else if (sequences.Last.Value.sequenceEvent.EventTime + sequences.Last.Value.sequenceEvent.Duration == sequenceEvent.EventTime)
            {
                // A sequence that touches the last one without a gap is kept with it, so equal
                // priorities can still be merged; earlier nodes are released.
                sequences.AddLast((sequenceEvent, false));
                managedSequences.AddRange(ExtractFirstSequencesJoinedByPriority(sequences, sequences.Last));
            }

            return managedSequences;
        }

        /// <summary>
        /// Inserts the sequence starting from the first element of the list and will keep inserting sequences from the
        /// extracted
        /// portion of the sequence being inserted.
        /// </summary>
        /// <param name="sequences">The sequences list.</param>
        /// <param name="sequenceEvent">The sequence to be inserted.</param>
        /// <returns>List of cropped sequences which should not be drawn anymore.</returns>
        private static List<(ITimelineEvent sequenceEvent, bool isEnhanced)> InsertSequenceFromTheFirstElement(LinkedList<(ITimelineEvent sequenceEvent, bool isEnhanced)> sequences, ITimelineEvent sequenceEvent)
        {
            var extractedSequences = new List<(ITimelineEvent sequenceEvent, bool isEnhanced)>();
            var current = sequences.First;
            var isFirstTimeSwitchingInsertedEvent = false;
            while (current != null && sequenceEvent != null)
            {
                var next = current.Next;
                ITimelineEvent except = null;
                // A higher priority new sequence replaces the held one where they overlap; the
                // held part that remains after the new one is put back after it.
                if (current.Value.sequenceEvent.Priority < sequenceEvent.Priority)
                {
                    // Don't extract in presence of overlap in the last element.
                    if (next != null)
                    {
                        (sequenceEvent as ITimelineEventExceptable).Except(current.Value.sequenceEvent, out except);
                        sequenceEvent.Reset();
                    }

                    (current.Value.sequenceEvent as ITimelineEventExceptable).Except(sequenceEvent, out ITimelineEvent exceptedExtraction);
                    // A held sequence with any time left after the cut is returned to the caller.
                    if (current.Value.sequenceEvent.Duration > TimeSpan.Zero)
                    {
                        extractedSequences.Add(current.Value);
                    }

                    if (exceptedExtraction != null)
                    {
                        current.Value = (sequenceEvent, isFirstTimeSwitchingInsertedEvent);
                        sequences.AddAfter(current, (exceptedExtraction, true));
                        break;
                    }

                    current.Value = (sequenceEvent, isFirstTimeSwitchingInsertedEvent);
                    if (next == null || except == null)
                    {
                        break;
                    }

                    (sequenceEvent as ITimelineEventExceptable).Except(except, out ITimelineEvent exceptedInsertion);
                    // The part of the new sequence left over after this node carries on to the
                    // following nodes.
                    sequenceEvent = except;
                    isFirstTimeSwitchingInsertedEvent = true;
                }
                else
                {
                    (sequenceEvent as ITimelineEventExceptable).Except(current.Value.sequenceEvent, out except);

                    // At the end of the list the leftover part is appended instead of going on.
                    if (except != null && next == null)
                    {
                        sequences.AddLast((except, true));
                        break;
                    }

                    sequenceEvent = except;
                    isFirstTimeSwitchingInsertedEvent = true;
                }

                current = next;
            }

            return extractedSequences;
        }
    }
}
