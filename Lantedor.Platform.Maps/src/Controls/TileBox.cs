using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Items;
using Lantedor.Synergis.Common.Interfaces.Tiles;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// The box around a tile opened in a map bubble: it shows the tile content of a map object and
    /// turns the user's mouse work on it (drag, close, open, pin, resize) into requests the bubble
    /// manager carries out.
    /// </summary>
    public class TileBox : ContentControl
    {
        private ITileContentGroup m_contentGroup;

        /// <summary>
        /// Initializes a new instance of the <see cref="TileBox"/> class.
        /// </summary>
        public TileBox()
        {
            Tile = new ContentControl();
            Content = Tile;
            State = new TileBoxState(this);
        }

        /// <summary>Raised when the user asks to close the tile.</summary>
        public event EventHandler CloseRequested;

        /// <summary>Raised when the user asks to open the tile's content in a monitoring tile.</summary>
        public event EventHandler OpenRequested;

        /// <summary>Raised when the user asks to pin or unpin the tile.</summary>
        public event EventHandler PinRequested;

        /// <summary>Raised while the user resizes the tile.</summary>
        public event EventHandler ResizeRequested;

        /// <summary>Raised when the mouse comes over the tile.</summary>
        public event EventHandler MouseOverRequested;

        /// <summary>Raised when the mouse leaves the tile.</summary>
        public event EventHandler MouseLeaveRequested;

        /// <summary>Raised when a mouse press gives the tile the focus.</summary>
        public event EventHandler GotFocusOnMouseDown;

        /// <summary>Raised while the user drags the tile.</summary>
        public event MouseEventHandler DragRequested;

        /// <summary>Raised when the user drops the tile.</summary>
        public event MouseEventHandler DragEnded;

        /// <summary>Gets the element showing the tile content.</summary>
        public ContentControl Tile { get; }

        /// <summary>Gets the state of the tile (its content).</summary>
        public ITileState State { get; }

        /// <summary>Gets the view the tile was opened for.</summary>
        public IMapObjectView View { get; private set; }

        /// <summary>Gets the entity of the view, or <see cref="Guid.Empty"/>.</summary>
        public Guid EntityId { get; private set; }

        /// <summary>Gets or sets the content the tile shows.</summary>
        public ITileContentGroup ContentGroup
        {
            get => m_contentGroup;
            set
            {
                m_contentGroup = value;
                Tile.Content = value;
            }
        }

        /// <summary>Gets or sets whether the tile is pinned.</summary>
        public bool IsPinned { get; set; }

        /// <summary>Gets or sets whether the mouse is over the entity the tile belongs to.</summary>
        public bool IsMouseOverEntity { get; set; }

        /// <summary>Gets or sets whether the user is dragging the tile.</summary>
        public bool IsMoving { get; set; }

        /// <summary>Gets or sets whether the user resizes the tile from its left side.</summary>
        public bool IsResizingLeft { get; set; }

        /// <summary>Gets or sets whether the user resizes the tile from its top side.</summary>
        public bool IsResizingTop { get; set; }

        /// <summary>Gets or sets the last mouse position of a drag, relative to the window.</summary>
        public Point MouseClickPosition { get; set; }

        /// <summary>Gets or sets how far the mouse moved during a resize since the last request.</summary>
        public Vector CanvasChange { get; set; }

        /// <summary>
        /// Binds the tile to the view it is opened for.
        /// </summary>
        public void AssociateView(IMapObjectView view)
        {
            View = view;
            EntityId = (view as EntityMapItem)?.EntityId ?? Guid.Empty;
        }

        /// <summary>
        /// Puts the tile back as it was before the user moved, pinned or resized it.
        /// </summary>
        public void ResetSettings()
        {
            IsPinned = false;
            IsMoving = false;
            IsResizingLeft = false;
            IsResizingTop = false;
            IsMouseOverEntity = false;
            CanvasChange = default;
            Tile.Width = double.NaN;
            Tile.Height = double.NaN;
        }

        /// <summary>
        /// Keeps the tile within the size its content allows.
        /// </summary>
        public void ResizeToFit(double maxWidth, double maxHeight)
        {
            Tile.MaxWidth = maxWidth;
            Tile.MaxHeight = maxHeight;
            if (!double.IsNaN(Tile.Width) && Tile.Width > maxWidth)
            {
                Tile.Width = maxWidth;
            }
            if (!double.IsNaN(Tile.Height) && Tile.Height > maxHeight)
            {
                Tile.Height = maxHeight;
            }
        }

        /// <summary>Asks for the tile to be closed.</summary>
        public void RequestClose() => CloseRequested?.Invoke(this, EventArgs.Empty);

        /// <summary>Asks for the tile's content to be opened in a monitoring tile.</summary>
        public void RequestOpen() => OpenRequested?.Invoke(this, EventArgs.Empty);

        /// <summary>Asks for the tile to be pinned or unpinned.</summary>
        public void RequestPin() => PinRequested?.Invoke(this, EventArgs.Empty);

        /// <summary>Reports a resize by that much.</summary>
        public void RequestResize(Vector change)
        {
            CanvasChange = change;
            ResizeRequested?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            MouseOverRequested?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            MouseLeaveRequested?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            MouseClickPosition = e.GetPosition(null);
            GotFocusOnMouseDown?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.LeftButton == MouseButtonState.Pressed && !IsPinned)
            {
                IsMoving = true;
                CaptureMouse();
                DragRequested?.Invoke(this, e);
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (IsMoving)
            {
                IsMoving = false;
                ReleaseMouseCapture();
                DragEnded?.Invoke(this, e);
            }
        }

        private sealed class TileBoxState : ITileState
        {
            private readonly TileBox m_owner;

            public TileBoxState(TileBox owner)
            {
                m_owner = owner;
            }

            private readonly System.Collections.Generic.List<ITileContentGroup> m_history = new System.Collections.Generic.List<ITileContentGroup>();
            private bool m_isSelected;
            private bool m_isExpanded;
            private bool m_isTracking;
            private bool m_isAlarmArmed;
            private bool m_isContentCycling;

            public event EventHandler ContentChanged;
            public event EventHandler IsSelectedChanged;
            public event EventHandler IsExpandedChanged;
            public event EventHandler IsTrackingChanged;
            public event EventHandler IsAlarmArmedChanged;
            public event EventHandler IsTailingChanged { add { } remove { } }
            public event EventHandler IsContentCyclingChanged;
            public event EventHandler GotoNextContentInCycle;
            public event EventHandler GotoPrevContentInCycle;
            public event EventHandler<CoerceContentEventArgs> CoerceContent { add { } remove { } }
            public event EventHandler<Lantedor.Synergis.Common.Interfaces.Remoting.CommandExecutedEventArgs> CommandExecuted { add { } remove { } }
            public event EventHandler<Lantedor.Synergis.Common.Interfaces.Remoting.ModifiedEventArgs> Modified { add { } remove { } }

            /// <summary>The content shown by the box; a new content is kept in the history.</summary>
            public ITileContentGroup Content
            {
                get => m_owner.ContentGroup;
                set
                {
                    if (ReferenceEquals(m_owner.ContentGroup, value))
                    {
                        return;
                    }

                    PreviousContent = m_owner.ContentGroup;
                    m_owner.ContentGroup = value;
                    if (value != null && IsHistoryEnabled)
                    {
                        m_history.Add(value);
                    }

                    Timestamp = DateTime.Now;
                    ContentChanged?.Invoke(this, EventArgs.Empty);
                }
            }

            public bool IsSelected { get => m_isSelected; set => Set(ref m_isSelected, value, IsSelectedChanged); }
            public bool IsExpanded { get => m_isExpanded; set => Set(ref m_isExpanded, value, IsExpandedChanged); }
            public bool IsTracking { get => m_isTracking; set => Set(ref m_isTracking, value, IsTrackingChanged); }
            public bool IsAlarmArmed { get => m_isAlarmArmed; set => Set(ref m_isAlarmArmed, value, IsAlarmArmedChanged); }
            public bool IsContentCycling { get => m_isContentCycling; set => Set(ref m_isContentCycling, value, IsContentCyclingChanged); }
            public bool IsLocked { get => m_owner.IsPinned; set => m_owner.IsPinned = value; }
            public bool IsStandalone { get; set; } = true;
            public bool IsHistoryEnabled { get; set; } = true;
            public bool ShouldExpand { get; set; }
            public bool IsRecordingIncident { get; set; }
            public bool ShowOriginalStream { get; set; }

            /// <summary>A tile in a map bubble is not saved with a layout.</summary>
            public bool IsSerializable => false;

            public ITileContentGroup HomeContent { get; set; }
            public ITileContentGroup PreviousContent { get; set; }
            public ITileContentGroup PreviousEventContent { get; set; }
            public System.Collections.ObjectModel.ReadOnlyCollection<ITileContentGroup> History => m_history.AsReadOnly();
            public DateTime? Timestamp { get; private set; }

            /// <summary>Brings the box to the user's attention: it gets the keyboard focus.</summary>
            public void Blink()
            {
                m_owner.Focus();
            }

            public void ClearTileState()
            {
                StopTileCycling();
                Content = null;
                m_history.Clear();
                PreviousContent = null;
                PreviousEventContent = null;
                Timestamp = null;
            }

            public void CompleteIncidentRecording()
            {
                IsRecordingIncident = false;
            }

            public void GotoNextContentInTileCycle()
            {
                GotoNextContentInCycle?.Invoke(this, EventArgs.Empty);
            }

            public void GotoPrevContentInTileCycle()
            {
                GotoPrevContentInCycle?.Invoke(this, EventArgs.Empty);
            }

            /// <summary>Shows that content again, even when it is the one shown.</summary>
            public void ReloadContent(ITileContentGroup content)
            {
                m_owner.ContentGroup = null;
                m_owner.ContentGroup = content;
                Timestamp = DateTime.Now;
                ContentChanged?.Invoke(this, EventArgs.Empty);
            }

            /// <summary>Starts the history again from that content.</summary>
            public void ResetHistory(ITileContentGroup content)
            {
                m_history.Clear();
                if (content != null)
                {
                    m_history.Add(content);
                }
            }

            public void StopTileCycling()
            {
                IsContentCycling = false;
            }

            /// <summary>A copy of this state for the same box: flags, contents and history, without the subscribers.</summary>
            public ITileState Clone()
            {
                var copy = new TileBoxState(m_owner)
                {
                    m_isSelected = m_isSelected,
                    m_isExpanded = m_isExpanded,
                    m_isTracking = m_isTracking,
                    m_isAlarmArmed = m_isAlarmArmed,
                    m_isContentCycling = m_isContentCycling,
                    IsStandalone = IsStandalone,
                    IsHistoryEnabled = IsHistoryEnabled,
                    ShouldExpand = ShouldExpand,
                    IsRecordingIncident = IsRecordingIncident,
                    ShowOriginalStream = ShowOriginalStream,
                    HomeContent = HomeContent,
                    PreviousContent = PreviousContent,
                    PreviousEventContent = PreviousEventContent,
                    Timestamp = Timestamp
                };
                copy.m_history.AddRange(m_history);
                return copy;
            }

            private void Set(ref bool field, bool value, EventHandler changed)
            {
                if (field == value)
                {
                    return;
                }

                field = value;
                changed?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Gets the workspace the tile builds and shows its content in.</summary>
        public Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace Workspace { get; private set; }

        /// <summary>
        /// Gives the tile the workspace it works in.
        /// </summary>
        public void Initialize(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace)
        {
            Workspace = workspace;
        }

        /// <summary>
        /// Lets go of the content, the view and the workspace of the tile.
        /// </summary>
        public void Dispose()
        {
            ContentGroup = null;
            View = null;
            EntityId = Guid.Empty;
            Workspace = null;
        }
    }
}
