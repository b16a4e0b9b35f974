using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Lantedor.Synergis.Common.Interfaces.Remoting;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Workspace;
using Lantedor.Workspace.Components;

namespace Lantedor.Synergis.Tiles
{
    /// <summary>
    /// The state of one tile of a layout: the content it shows, the contents it showed before
    /// (its history, when enabled), and its flags (selected, expanded, tracking, armed for alarms,
    /// cycling, locked...). Each flag raises its own changed event; a content set goes through the
    /// CoerceContent handlers first.
    /// </summary>
    public class TileState : DependencyObject, ITileState
    {
        /// <summary>The most contents the history keeps; the oldest is dropped first.</summary>
        public const int MaxHistoryCount = 50;

        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register(nameof(Content), typeof(ITileContentGroup), typeof(TileState), new PropertyMetadata(null, OnPropertyContentChanged, OnCoerceContent));
        public static readonly DependencyProperty IsSelectedProperty = RegisterFlag(nameof(IsSelected), s => s.IsSelectedChanged);
        public static readonly DependencyProperty IsExpandedProperty = RegisterFlag(nameof(IsExpanded), s => s.IsExpandedChanged);
        public static readonly DependencyProperty IsTrackingProperty = RegisterFlag(nameof(IsTracking), s => s.IsTrackingChanged);
        public static readonly DependencyProperty IsAlarmArmedProperty = RegisterFlag(nameof(IsAlarmArmed), s => s.IsAlarmArmedChanged);
        public static readonly DependencyProperty IsTailingProperty = RegisterFlag(nameof(IsTailing), s => s.IsTailingChanged);
        public static readonly DependencyProperty IsContentCyclingProperty = RegisterFlag(nameof(IsContentCycling), s => s.IsContentCyclingChanged);
        public static readonly DependencyProperty IsBlinkingProperty = RegisterFlag(nameof(IsBlinking), s => s.IsBlinkingChanged);

        private readonly List<ITileContentGroup> m_history = new List<ITileContentGroup>();

        public event EventHandler ContentChanged;
        public event EventHandler IsSelectedChanged;
        public event EventHandler IsExpandedChanged;
        public event EventHandler IsTrackingChanged;
        public event EventHandler IsAlarmArmedChanged;
        public event EventHandler IsTailingChanged;
        public event EventHandler IsContentCyclingChanged;
        public event EventHandler IsBlinkingChanged;

        /// <summary>Asks the tile's sequencer to show the next content of the tile's cycle.</summary>
        public event EventHandler GotoNextContentInCycle;

        /// <summary>Asks the tile's sequencer to show the previous content of the tile's cycle.</summary>
        public event EventHandler GotoPrevContentInCycle;

        /// <summary>Lets handlers replace a content before the tile shows it.</summary>
        public event EventHandler<CoerceContentEventArgs> CoerceContent;

        /// <summary>A command executed on the tile's content (for its remote copies).</summary>
        public event EventHandler<CommandExecutedEventArgs> CommandExecuted;

        /// <summary>A change of the tile's content (for its remote copies).</summary>
        public event EventHandler<ModifiedEventArgs> Modified;

        public ITileContentGroup Content
        {
            get => (ITileContentGroup)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public bool IsSelected { get => (bool)GetValue(IsSelectedProperty); set => SetValue(IsSelectedProperty, value); }
        public bool IsExpanded { get => (bool)GetValue(IsExpandedProperty); set => SetValue(IsExpandedProperty, value); }
        public bool IsTracking { get => (bool)GetValue(IsTrackingProperty); set => SetValue(IsTrackingProperty, value); }
        public bool IsAlarmArmed { get => (bool)GetValue(IsAlarmArmedProperty); set => SetValue(IsAlarmArmedProperty, value); }
        public bool IsTailing { get => (bool)GetValue(IsTailingProperty); set => SetValue(IsTailingProperty, value); }
        public bool IsContentCycling { get => (bool)GetValue(IsContentCyclingProperty); set => SetValue(IsContentCyclingProperty, value); }
        public bool IsBlinking { get => (bool)GetValue(IsBlinkingProperty); set => SetValue(IsBlinkingProperty, value); }

        /// <summary>A locked tile is not given new contents by the layout (free-tile and oldest-tile searches skip it).</summary>
        public bool IsLocked { get; set; }

        /// <summary>Whether the tile shows a plug-in standing alone (no content navigation).</summary>
        public bool IsStandalone { get; set; }

        /// <summary>Whether each content shown is added to <see cref="History"/>.</summary>
        public bool IsHistoryEnabled { get; set; }

        /// <summary>Set for a tile to be expanded again once its layout is shown.</summary>
        public bool ShouldExpand { get; set; }

        public bool IsRecordingIncident { get; set; }

        /// <summary>Whether the tile shows the camera's original stream rather than a transcoded one.</summary>
        public bool ShowOriginalStream { get; set; }

        /// <summary>The content the tile goes back to with the "home" command (the first content after a reset).</summary>
        public ITileContentGroup HomeContent { get; set; }

        /// <summary>The content shown before the current one.</summary>
        public ITileContentGroup PreviousContent { get; set; }

        /// <summary>The last event content shown before a non-event one replaced it.</summary>
        public ITileContentGroup PreviousEventContent { get; set; }

        /// <summary>The contents shown, oldest first.</summary>
        public ReadOnlyCollection<ITileContentGroup> History => m_history.AsReadOnly();

        /// <summary>When the current content was set; null while the tile never showed one.</summary>
        public DateTime? Timestamp { get; private set; }

        /// <summary>The size the tile is shown at.</summary>
        public Size Size { get; set; }

        public IWorkspace Workspace { get; private set; }

        /// <summary>A state is saved when its content can be.</summary>
        public bool IsSerializable => Content == null || Content.IsSerializable;

        public void Initialize(IWorkspace workspace)
        {
            Workspace = workspace;
        }

        /// <summary>Makes the tile's toolbar blink (until the overlay clears it).</summary>
        public void Blink()
        {
            IsBlinking = true;
        }

        public void StopTileCycling()
        {
            IsContentCycling = false;
        }

        public void GotoNextContentInTileCycle() => GotoNextContentInCycle?.Invoke(this, EventArgs.Empty);

        public void GotoPrevContentInTileCycle() => GotoPrevContentInCycle?.Invoke(this, EventArgs.Empty);

        /// <summary>Empties the history; the given content, when not null, becomes its only entry and the home content.</summary>
        public void ResetHistory(ITileContentGroup content)
        {
            m_history.Clear();
            HomeContent = content;
            if (content != null)
            {
                m_history.Add(content);
            }
        }

        /// <summary>Forgets the history's bookmarks (the contents after the first one).</summary>
        public void ClearTileState()
        {
            if (m_history.Count > 1)
            {
                m_history.RemoveRange(1, m_history.Count - 1);
            }
        }

        /// <summary>Shows the content again in place of the current one, without adding it to the history.</summary>
        public void ReloadContent(ITileContentGroup content)
        {
            int index = Content == null ? -1 : m_history.IndexOf(Content);
            bool enabled = IsHistoryEnabled;
            IsHistoryEnabled = false;
            try
            {
                Content = content;
            }
            finally
            {
                IsHistoryEnabled = enabled;
            }
            if (index >= 0 && content != null)
            {
                m_history[index] = content;
            }
        }

        /// <summary>Takes the size of the tile the plug-ins were applied to.</summary>
        public void Update(ITilePluginContext context)
        {
            if (context?.State == this && context.TileContext is TileContext tileContext && !tileContext.RenderSize.IsEmpty)
            {
                Size = tileContext.RenderSize;
            }
        }

        public void CompleteIncidentRecording()
        {
            IsRecordingIncident = false;
        }

        /// <summary>Whether a tile view builder registered with the workspace can show the content in this tile.</summary>
        public bool IsContentSupported(ITileContentGroup content)
        {
            if (content == null)
            {
                return true;
            }
            if (Workspace == null)
            {
                return false;
            }
            var context = new TilePluginContext(null, this, content, null);
            foreach (IComponent component in Workspace.Components[Lantedor.Synergis.Common.Interfaces.Components.Components.TileViewBuilder])
            {
                if (component is ITileViewer viewer && viewer.IsSupported(context))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>A copy of the state: content, flags and history (the handlers are not copied).</summary>
        /// <summary>
        /// The selection the tile asks for, as the state accepts it: a state adds no rule of its
        /// own, so the requested value is kept.
        /// </summary>
        public bool OnIsSelectedCoerceValue(bool baseValue)
        {
            return baseValue;
        }

        public ITileState Clone()
        {
            var clone = new TileState
            {
                Workspace = Workspace,
                IsLocked = IsLocked,
                IsStandalone = IsStandalone,
                IsHistoryEnabled = IsHistoryEnabled,
                ShouldExpand = ShouldExpand,
                ShowOriginalStream = ShowOriginalStream,
                HomeContent = HomeContent,
                PreviousContent = PreviousContent,
                PreviousEventContent = PreviousEventContent,
                Size = Size,
            };
            clone.SetValue(ContentProperty, Content);
            clone.IsSelected = IsSelected;
            clone.IsExpanded = IsExpanded;
            clone.IsTracking = IsTracking;
            clone.IsAlarmArmed = IsAlarmArmed;
            clone.IsTailing = IsTailing;
            clone.IsContentCycling = IsContentCycling;
            clone.m_history.AddRange(m_history);
            clone.Timestamp = Timestamp;
            return clone;
        }

        protected virtual void OnCommandExecuted(object sender, CommandExecutedEventArgs e) => CommandExecuted?.Invoke(this, e);

        protected virtual void OnModified(object sender, ModifiedEventArgs e) => Modified?.Invoke(this, e);

        private void OnContentChanged(ITileContentGroup oldContent, ITileContentGroup newContent)
        {
            if (oldContent is IRemotable oldRemotable)
            {
                oldRemotable.Modified -= OnModified;
            }
            if (newContent is IRemotable newRemotable)
            {
                newRemotable.Modified += OnModified;
            }
            PreviousContent = oldContent;
            if (oldContent is IEventContent && !(newContent is IEventContent))
            {
                PreviousEventContent = oldContent;
            }
            Timestamp = newContent == null ? (DateTime?)null : DateTime.Now;
            if (newContent != null && IsHistoryEnabled && !m_history.Contains(newContent))
            {
                if (m_history.Count == 0)
                {
                    HomeContent = newContent;
                }
                m_history.Add(newContent);
                if (m_history.Count > MaxHistoryCount)
                {
                    m_history.RemoveAt(0);
                }
            }
            ContentChanged?.Invoke(this, EventArgs.Empty);
        }

        private static object OnCoerceContent(DependencyObject d, object value)
        {
            var state = (TileState)d;
            if (state.CoerceContent == null)
            {
                return value;
            }
            var args = new CoerceContentEventArgs(value as ITileContentGroup);
            state.CoerceContent(state, args);
            return args.Content;
        }

        private static void OnPropertyContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TileState)d).OnContentChanged(e.OldValue as ITileContentGroup, e.NewValue as ITileContentGroup);
        }

        private static DependencyProperty RegisterFlag(string name, Func<TileState, EventHandler> changed)
        {
            return DependencyProperty.Register(name, typeof(bool), typeof(TileState), new PropertyMetadata(false, (d, e) =>
            {
                var state = (TileState)d;
                changed(state)?.Invoke(state, EventArgs.Empty);
            }));
        }
    }
}
