using System;
using System.Diagnostics.CodeAnalysis;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.PlaybackTimeline;
using Lantedor.Sentinel.Resources;
using System.Windows;
using System.Windows.Media;

namespace Lantedor.Platform.Windows.Controls.Timeline.Events
{
    /// <summary>
    /// Class for sequences that were previously in long term storage
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
    [SuppressMessage( "Lantedor.Exceptions", "GE0014:FinalizerMustNotThrow" )]
    public sealed class SequenceInLongTermStorageEvent : LongTermStorageEventBase // NOSONAR
    {
        #region Fields

        /// <summary>
        /// Built on the first GetVisual call and reused, with only its size updated afterwards.
        /// </summary>
        private LongTermStorageEventCtl m_visual;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets the priority of the event
        /// </summary>
        public override int Priority => -2;

        /// <summary>
        /// Gets the message to display on the events
        /// </summary>
        public override string PopupMessage => TLanguage.GetString(268437958);

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="source">source</param>
        /// <param name="camera">camera</param>
        /// <param name="beginTime">Begin time</param>
        /// <param name="endTime">End time</param>
        public SequenceInLongTermStorageEvent(Guid source, Guid camera, DateTime beginTime, DateTime endTime)
            : base(source, camera, beginTime, endTime)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="source">source</param>
        /// <param name="camera">camera</param>
        /// <param name="beginTime">Begin time</param>
        /// <param name="duration">Duration</param>
        public SequenceInLongTermStorageEvent(Guid source, Guid camera, DateTime beginTime, TimeSpan duration)
            : base(source, camera, beginTime, duration)
        {
        }

        #endregion Constructors

        #region Event handlers

        /// <summary>
        /// Gets the visual for this event
        /// </summary>
        /// <param name="constraint">Constraints on the visual</param>
        /// <param name="msPerPixel">Number of milliseconds per pixels</param>
        /// <returns></returns>
        public override VisualInfo GetVisual(Rect constraint, double msPerPixel)
        {
            // The control is created and bound to this event once; later calls only resize the
            // same control.
            if (m_visual == null)
            {
                m_visual = new LongTermStorageEventCtl();
                m_visual.Initialize(this);
            }

            // Width and height follow the constraint each call, so the control tracks zoom and
            // layout changes.
            m_visual.Width = constraint.Width;
            m_visual.Height = constraint.Height;

            // Returns the shared control, so every call hands out the same UI element.
            return new VisualInfo(m_visual, constraint.Size, AlignmentX.Right, AlignmentY.Top);
        }

        /// <summary>
        /// Returns instance of the event
        /// </summary>
        /// <param name="source">Source GUID</param>
        /// <param name="camera">Camera GUID</param>
        /// <param name="beginTime">Begin time of the instance</param>
        /// <param name="endTime">End of the instance</param>
        /// <returns></returns>
        protected override ITimelineEvent GetInstance(Guid source, Guid camera, DateTime beginTime, DateTime endTime)
        {
            // Used by Except to build the remaining tail, so the piece stays a sequence-in-storage
            // event with the same priority of -2.
            return new SequenceInLongTermStorageEvent(source, camera, beginTime, endTime);
        }

        #endregion Event handlers
    }
}
