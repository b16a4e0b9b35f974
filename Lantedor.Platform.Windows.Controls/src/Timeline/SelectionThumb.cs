using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Lantedor.Platform.Windows.Controls.Timeline
{
    /// <summary>
    /// Defines a SelectionThumb for the time line.
    /// </summary>
    public abstract class SelectionThumb : Thumb
    {
        /// <summary>
        /// Gets true if the thumb is being dragged and it's allow to drag the earlier/later one.
        /// </summary>
        public bool AllowSwitch
        {
            get
            {
                if (!this.IsDragging)
                {
                    return false;
                }
                // Switching to the neighbouring thumb is only offered while this thumb drags and
                // the right mouse button is still held, since a right-button press is what starts
                // the drag.
                return Mouse.RightButton == MouseButtonState.Pressed;
            }
        }

        /// <summary>
        /// Gets or sets the current time.
        /// </summary>
        public DateTime CurrentTime
        {
            get => (DateTime)GetValue(CurrentTimeProperty);
            set => SetValue(CurrentTimeProperty, value);
        }

        /// <summary>
        /// Gets or sets the left bound.
        /// </summary>
        public double LeftBound
        {
            get => (double)GetValue(LeftBoundProperty);
            set => SetValue(LeftBoundProperty, value);
        }

        /// <summary>
        /// Gets or sets the right bound.
        /// </summary>
        public double RightBound
        {
            get => (double)GetValue(RightBoundProperty);
            set => SetValue(RightBoundProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show time.
        /// </summary>
        public bool ShowTime
        {
            // The time label always shows during a drag, whatever ShowTime was set to.
            get => IsDragging || m_bShowTime;
            set
            {
                // Redraws only on a real change, so setting the same value costs no render pass.
                if (value != m_bShowTime)
                {
                    m_bShowTime = value;
                    InvalidateVisual();
                }
            }
        }

        public static readonly DependencyProperty CurrentTimeProperty = DependencyProperty.Register(
            nameof(CurrentTime), typeof(DateTime), typeof(SelectionThumb), new PropertyMetadata(default(DateTime), OnPropertyCurrentTimeChanged));

        public static readonly DependencyProperty LeftBoundProperty = DependencyProperty.Register(
            "LeftBound", typeof(double), typeof(SelectionThumb));

        public static readonly DependencyProperty RightBoundProperty = DependencyProperty.Register(
            "RightBound", typeof(double), typeof(SelectionThumb));

        protected Pen m_penBorder = new Pen(Brushes.OrangeRed, 1);

        private bool m_bShowTime;

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionThumb" /> class.
        /// </summary>
        public SelectionThumb()
        {
            // The thumb draws itself in OnRender, so no default Thumb template is applied.
            OverridesDefaultStyle = true;
        }

        /// <summary>
        /// Starts the drag in the timeline.
        /// </summary>
        public void StartDragging()
        {
            // If we are already dragging, don't restart dragging
            if (this.IsDragging)
            {
                return;
            }

            // Focus and capture come before IsDragging is set, so moves outside the control still
            // reach OnMouseMove once dragging begins.
            Focus();
            CaptureMouse();
            IsDragging = true;

            Point point = Mouse.GetPosition(this);
            bool failed = true;
            try
            {
                this.RaiseEvent(new DragStartedEventArgs(point.X, point.Y));
                failed = false;
            }
            finally
            {
                // If a DragStarted handler throws, the capture is released and the drag state
                // reset before the exception propagates, so the thumb is not left half dragging.
                if (failed)
                {
                    CancelDrag();
                    IsDragging = false;
                }
            }
        }

        /// <summary>
        /// Stops the drag in the timeline.
        /// </summary>
        public void StopDragging()
        {
            if (!this.IsDragging)
            {
                return;
            }

            // CancelDrag releases the capture; IsDragging is cleared after it so the base handling
            // sees the drag still active.
            CancelDrag();
            IsDragging = false;
        }

        /// <summary>
        /// Raise events when we did the MouseUp.
        /// </summary>
        private void HandleMouseUp()
        {
            IsDragging = false;
            ReleaseMouseCapture();
            // The drag state is cleared first, so DragCompleted handlers already see IsDragging as false.
            var p = Mouse.GetPosition(this);
            this.RaiseEvent(new DragCompletedEventArgs(p.X, p.Y, false));
        }

        /// <summary>
        /// Called when [property current time changed].
        /// </summary>
        protected virtual void OnCurrentTimeChanged()
        {
            // Skips the redraw when no time label is shown, since nothing visible depends on the
            // time then.
            if (this.ShowTime)
            {
                this.InvalidateVisual();
            }
        }

        protected override void OnDraggingChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnDraggingChanged(e);
            // ShowTime depends on IsDragging, so the label appears or vanishes when a drag starts
            // or ends.
            this.InvalidateVisual();
        }

        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonDown(e);
            // A right-button press starts the drag directly, which makes AllowSwitch true for that
            // drag.
            this.StartDragging();
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // The base handler is not called, so only a drag this thumb started and still captures
            // is completed here.
            if (this.IsMouseCaptured && this.IsDragging)
            {
                this.HandleMouseUp();
                e.Handled = true;
            }
        }

        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            if (this.IsMouseCaptured && this.IsDragging)
            {
                this.HandleMouseUp();
                e.Handled = true;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Raises DragDelta with the position relative to the thumb, not a change from the last
            // position.
            if (this.IsDragging)
            {
                e.Handled = true;
                var p = e.GetPosition(this);
                this.RaiseEvent(new DragDeltaEventArgs(p.X, p.Y));
            }
        }

        private static void OnPropertyCurrentTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SelectionThumb thumb)
            {
                thumb.OnCurrentTimeChanged();
            }
        }
    }
}
