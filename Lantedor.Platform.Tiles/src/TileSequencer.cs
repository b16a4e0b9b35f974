/*
 * Drives automatic cycling of a tile's content list with a per-instance state machine clocked by
 * one shared one-second dispatcher timer. Every live instance subscribes to a static event raised
 * on each master tick. The tick handler counts seconds and moves SequencerState through
 * WaitingForPrepare, Preparing, WaitingForDisplay and Displaying. Each change of that dependency
 * property re-enters OnSequencerStateChanged, which does the work of the new state and often sets
 * the next state at once. The Content property, usually copied from the State property, is applied
 * to the tile either immediately or after the old group prepares its replacement. Initialize
 * supplies the tile and the replacement timer that applying content relies on, and Dispose
 * releases the shared timer when the last instance goes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using Lantedor.Diagnostics.Logging;
using Lantedor.Epsilon.Common.Interfaces.Commands;
using Lantedor.Epsilon.Common.Interfaces.Monitors;
using Lantedor.Epsilon.Common.Interfaces.Pages;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Synergis.Configuration.ApplicationSettings;

namespace Lantedor.Synergis.Tiles
{
    /// <summary>
    /// Derives from DependencyObject so that content and state are dependency properties whose
    /// coerce and change callbacks carry the state machine; as a DependencyObject it must be used
    /// on the dispatcher thread that owns it.
    /// </summary>
    public sealed class TileSequencer : DependencyObject, IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Preparation lead time in whole seconds: WaitingForPrepare waits dwell minus this, and
        /// WaitingForDisplay waits this. The static constructor replaces the 1 second default when
        /// a UI configuration is present; at zero or less, coercion skips the preparation states.
        /// </summary>
        public static readonly TimeSpan PreparationTime = TimeSpan.FromSeconds(1);
        /// <summary>
        /// When true, a content group change lets the old group prepare the new current item before
        /// the tile switches; stays false unless configuration sets it.
        /// </summary>
        public static readonly bool PrepareReplacement = false;

        /// <summary>
        /// Keeps track of a global tick to allow retriving proper amount of time between objects of the
        /// same or of a different type, accross multiple tile sequencer instances.
        /// </summary>
        private static readonly DispatcherTimer s_masterTimer;


        /// <summary>
        /// Whether a paused (Idle) sequencer asks its group to prepare the neighbours of the
        /// current item; read once from the UI configuration.
        /// </summary>
        private static readonly bool s_preparePausedSequenceContents;
        /// <summary>
        /// When set, every tick compares the displayed item with the position computed from the
        /// shared master count, so tiles with identical lists converge on the same item.
        /// </summary>
        private static readonly bool s_isForceSequenceSyncing;

        /// <summary>
        /// Key for the read-only Content property; only this class can set it, through the private
        /// setter.
        /// </summary>
        private static readonly DependencyPropertyKey ContentPropertyKey;

        /// <summary>
        /// Guards the instance count and the attach and detach of the master tick handler in the
        /// constructor and Dispose.
        /// </summary>
        private readonly static object s_masterTimerLock = new object();

        //This constant defines the maximum number of seconds for a baseline wait time. If the wait time is 
        //greater than this constant calculating the time intervals for the baseline tiles will get tricky. 
        private const int MaxBaseLineWaitTime = 30;
        /// <summary>
        /// Number of master ticks, shared by all instances as the common clock for baseline
        /// alignment and forced syncing; it is never reset.
        /// </summary>
        private static uint s_masterCount;
        /// <summary>
        /// Live instances; the master timer runs while this is above zero.
        /// </summary>
        private static uint s_tileSequencerInstancesCount;

        /// <summary>
        /// Tile that receives applied content; set by Initialize.
        /// </summary>
        private Tile m_tile;
        /// <summary>
        /// Master ticks counted since the last SetSequencingTimer call, used outside baseline
        /// alignment.
        /// </summary>
        private int m_secondsCount;
        /// <summary>
        /// Number of ticks the current state waits before advancing; set by SetSequencingTimer in
        /// whole seconds.
        /// </summary>
        private int m_currentDwellTime;
        /// <summary>
        /// Dwell time of the current item in seconds, captured when WaitingForBaseline is entered;
        /// the first display waits for a master count that is a multiple of it.
        /// </summary>
        private uint m_baselineWaitTime;
        /// <summary>
        /// Fallback timer that bounds how long a pending replacement waits for its preparation
        /// before the content is applied anyway.
        /// </summary>
        private DispatcherTimer m_timerReplacement;
        /// <summary>
        /// Previous content group, kept until ApplyContent moves the event subscriptions to the new
        /// group; it is also the group that prepares a replacement.
        /// </summary>
        private ITileContentGroup m_oldContent;
        /// <summary>
        /// True only while OnContentChanged runs, so the Idle reset it triggers isn't written back
        /// to State.IsContentCycling.
        /// </summary>
        private bool m_isApplyingContent;
        /// <summary>
        /// Set when playback starts with a current item; cleared on the first aligned Displaying or
        /// by a content change.
        /// </summary>
        private bool m_isWaitingForBaseline;
        private bool m_isDisposed;
        private ILogger m_logger;
        /// <summary>
        /// Set when forced syncing finds the wrong item displayed; the next Displaying then jumps
        /// to the computed item instead of stepping forward.
        /// </summary>
        private bool m_isOutOfSync;

        /// <summary>
        /// Key for the read-only SequencerState property, default Idle; its coerce and change
        /// callbacks are where the state machine runs.
        /// </summary>
        private static readonly DependencyPropertyKey SequencerStatePropertyKey;

        #endregion

        #region Public Dependency Properties

        /// <summary>
        /// The group shown on the tile. Setting a different group runs OnContentChanged, which
        /// resets the sequencer to Idle and applies the group now or after a replacement
        /// preparation.
        /// </summary>
        public ITileContentGroup Content
        {
            get => (ITileContentGroup)GetValue(ContentPropertyKey.DependencyProperty);
            private set => SetValue(ContentPropertyKey, value);
        }

        /// <summary>
        /// Current sequencing step. Assigning it inside OnSequencerStateChanged re-enters that
        /// method synchronously, so one tick may pass through several states.
        /// </summary>
        public SequencerState SequencerState
        {
            get => (SequencerState)GetValue(SequencerStatePropertyKey.DependencyProperty);
            private set => SetValue(SequencerStatePropertyKey, value);
        }

        /// <summary>
        /// External tile state; assigning a new one moves the event subscriptions to it and copies
        /// its Content into this sequencer.
        /// </summary>
        public TileState State
        {
            get => (TileState)GetValue(StateProperty);
            set => SetValue(StateProperty, value);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the current workspace
        /// </summary>
        public IWorkspace Workspace { get; private set; }

        /// <summary>
        /// Gets the list of content available for auto-sequencing
        /// </summary>
        public IList<ITileContent> Contents => Content?.Contents.Where(x => x.IsIgnoredWhenCycling == false).ToList();

        #endregion

        #region Public Dependency Property Definitions

        public static readonly DependencyProperty StateProperty;

        #endregion

        #region Private Events

        /// <summary>
        /// Raised once per master tick; each constructed instance subscribes and stays reachable
        /// through this static event until Dispose detaches it.
        /// </summary>
        private static event Action s_masterTimerCountChanged;

        #endregion

        #region Constructors

        /// <summary>
        /// Registers the dependency properties, creates the shared timer and reads configuration.
        /// When no UI configuration is available, the field defaults stand.
        /// </summary>
        static TileSequencer()
        {
            s_isForceSequenceSyncing = TilePluginConfiguration.Current.ForceSequenceSyncing;
            // Setup the Content property.
            ContentPropertyKey = DependencyProperty.RegisterReadOnly("Content",
                typeof(ITileContentGroup),
                typeof(TileSequencer),
                new PropertyMetadata(null, OnPropertyContentChanged, OnPropertyContentCoerceValue));

            SequencerStatePropertyKey = DependencyProperty.RegisterReadOnly(
                nameof(SequencerState),
                typeof(SequencerState),
                typeof(TileSequencer),
                new PropertyMetadata(SequencerState.Idle, OnPropertySequencerStateChanged, OnPropertySequencerStateCoerceValue));

            StateProperty = DependencyProperty.Register(
                nameof(State),
                typeof(TileState),
                typeof(TileSequencer),
                new PropertyMetadata(null, OnPropertyStateChanged));

            // Bound to Dispatcher.CurrentDispatcher, so every tick, and therefore every instance's
            // tick handler, runs on the thread that first used this type.
            s_masterTimer = new DispatcherTimer(DispatcherPriority.Normal, Dispatcher.CurrentDispatcher);
            s_masterTimer.Interval = TimeSpan.FromSeconds(1);

            // Sets the tile configuration settings
            if (ApplicationConfigurationBase.GetCurrentConfiguration() is UiApplicationConfigurationBase config)
            {
                // The configured value is divided by 1000 and rounded up, so it is read as
                // milliseconds and kept to whole seconds to match the one-second clock; 1500 gives
                // 2 seconds and 0 gives zero, which turns preparation off.
                PreparationTime = TimeSpan.FromSeconds(Math.Ceiling(config.Tiles.PreparationTime / 1000d));
                PrepareReplacement = config.Tiles.PrepareEntityReplacement;
                s_preparePausedSequenceContents = config.Tiles.PreparePausedSequenceContents;
            }
        }

        /// <summary>
        /// Only the first instance starts the shared timer and attaches the static tick handler;
        /// the counter changes under the lock so construction and disposal agree on it.
        /// </summary>
        public TileSequencer()
        {
            m_logger = GlobalLogManager.CreateInstanceLogger(this);
            lock (s_masterTimerLock)
            {
                if (s_tileSequencerInstancesCount == 0)
                {
                    s_masterTimer.Start();
                    s_masterTimer.Tick += OnMasterTimerTick;
                }
                s_tileSequencerInstancesCount++;
            }
            // Subscribed by every instance, outside the lock; Dispose removes it.
            s_masterTimerCountChanged += OnMasterTimerCountChanged;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Setup the tile sequencer
        /// </summary>
        /// <param name="workspace"></param>
        /// <param name="tile"></param>
        public void Initialize(IWorkspace workspace, Tile tile)
        {
            // NOTE: DO NOT Dispose the workspace with the tile sequencer

            if (workspace == null)
            {
                // The workspace is needed later, when cycling changes invalidate commands.
                throw new ArgumentNullException();
            }

            this.Workspace = workspace;

            m_tile = tile;
            // Created on this object's dispatcher; it only starts when SetReplacementTimer is
            // called.
            m_timerReplacement = new DispatcherTimer(DispatcherPriority.Normal, this.Dispatcher);
            m_timerReplacement.Tick += OnTimerReplacementTick;
        }

        /// <summary>
        /// Take the control over the underlying tile if the sequencer is not waiting for anything
        /// </summary>
        public void Play()
        {
            var traceEntry = new TraceEntry("Play ->");
            var sb = new StringBuilder();

            // Every item of the group, ignored ones included, is set up for sequencing on each
            // call, even when the sequencer is already running.
            var content = Content;
            if (content != null)
            {
                sb.AppendLine($"{content.Contents.Count()} contents:");
                foreach (var tileContent in content.Contents)
                {
                    sb.AppendLine("tile content: " + tileContent.Title);
                    tileContent.SetupSequencing();
                }
            }

            m_logger.Debug?.Trace(traceEntry.SetDetailedMessage(sb.ToString()));

            // Assume it's not waiting if the sequencer is not busy
            if (this.SequencerState == SequencerState.Idle)
            {
                // Entering WaitingForBaseline re-enters OnSequencerStateChanged, which captures
                // the baseline and moves straight on to WaitingForPrepare when there is a current
                // item.
                this.SequencerState = SequencerState.WaitingForBaseline;
            }
        }

        /// <summary>
        /// Pause the underlying tile
        /// </summary>
        public void Pause()
        {
            // Idle stops counting; through OnSequencerStateChanged it also zeroes the wait target
            // and prepares the neighbouring items if configured.
            if (this.SequencerState != SequencerState.Idle)
            {
                this.SequencerState = SequencerState.Idle;
            }
        }

        /// <summary>
        /// Trigger the transition to the specified content on the underlying tile
        /// </summary>
        /// <param name="content"></param>
        public void SetCurrentContent(ITileContent content)
        {
            var contentGroup = Content;
            if (contentGroup != null)
            {
                // Only the group's current item changes here; nothing happens when no group is
                // set.
                contentGroup.Current = content;
                m_logger.Debug?.Trace("SetCurrentContent -> current content: " + contentGroup.Current?.Title);
            }
        }

        /// <summary>
        /// Enqueue the next content on the underlying tile
        /// </summary>
        public void ApplyNextContent()
        {
            m_logger.Debug?.Trace("ApplyNextContent ->");

            // Null when fewer than two cycling items exist, in which case nothing changes.
            ITileContent content = RetrieveNextContent();
            if (content != null)
            {
                SetCurrentContent(content);
            }
        }

        /// <summary>
        /// Enqueue the previous content on the underlying tile
        /// </summary>
        public void ApplyPrevContent()
        {
            m_logger.Debug?.Trace("ApplyPrevContent ->");

            ITileContent content = RetrievePrevContent();
            if (content != null)
            {
                SetCurrentContent(content);
            }
        }

        /// <summary>
        /// Apply the state content on the underlying tile
        /// </summary>
        public void ApplyStateContent()
        {
            // Setting a different group runs OnContentChanged, which resets sequencing to Idle.
            Content = this.State.Content;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Paired with UnsubscribeState on the same object in OnPropertyStateChanged and Dispose;
        /// null is ignored.
        /// </summary>
        private void SubscribeState(ITileState state)
        {
            if (state != null)
            {
                state.ContentChanged += OnStateContentChanged;
                state.GotoNextContentInCycle += OnStateGotoNextContentInCycle;
                state.GotoPrevContentInCycle += OnStateGotoPrevContentInCycle;
                state.IsContentCyclingChanged += OnStateIsContentCyclingChanged;
            }
        }

        private void UnsubscribeState(ITileState state)
        {
            if (state != null)
            {
                state.ContentChanged -= OnStateContentChanged;
                state.GotoNextContentInCycle -= OnStateGotoNextContentInCycle;
                state.GotoPrevContentInCycle -= OnStateGotoPrevContentInCycle;
                state.IsContentCyclingChanged -= OnStateIsContentCyclingChanged;
            }
        }

        /// <summary>
        /// Attached when ApplyContent shows a group and detached when the next one is applied or on
        /// Dispose, so a group whose replacement is pending still reports PrepareContentsDone here.
        /// </summary>
        private void SubscribeContent(ITileContentGroup content)
        {
            if (content != null)
            {
                content.CurrentChanged += OnContentCurrentChanged;
                content.PrepareContentsDone += OnPrepareContentsDone;
            }
        }

        private void UnsubscribeContent(ITileContentGroup content)
        {
            if (content != null)
            {
                content.CurrentChanged -= OnContentCurrentChanged;
                content.PrepareContentsDone -= OnPrepareContentsDone;
            }
        }

        /// <summary>
        /// Passes the value through unchanged.
        /// </summary>
        private object OnContentCoerceValue(ITileContentGroup content)
        {
            return content;
        }

        /// <summary>
        /// Runs after Content changes, with the previous group. It resets to Idle first, then
        /// either applies the new group at once or lets the old group prepare the new current item.
        /// In the second case ApplyContent is left to OnPrepareContentsDone or the replacement
        /// timer, whichever comes first.
        /// </summary>
        private void OnContentChanged(ITileContentGroup oldContent)
        {
            try
            {
                m_isApplyingContent = true;
                m_oldContent = oldContent;

                // reset the tile sequencer in case we are preparing the next content
                this.SequencerState = SequencerState.Idle;
                // A content change cancels any pending baseline alignment.
                m_isWaitingForBaseline = false;
                bool preparingReplacement = false;

                // If the content is an event content, don't prepare.
                if (PrepareReplacement && Content != null && !(Content is IEventContent))
                {
                    // Preparation is skipped when there is no previous group or it already lists
                    // the new current item as prepared.
                    if (oldContent != null && !oldContent.PreparedContents.Contains(Content.Current))
                    {
                        // Becomes true when a prepared item shows the same entity, by EntityGuid,
                        // as the new current item; that also counts as already prepared.
                        bool allPreparedContentAlreadyPrepared = false;
                        foreach (var tileContent in oldContent.PreparedContents)
                        {
                            var entityContent = tileContent as IEntityContent;
                            if (entityContent != null)
                            {
                                var currentEntityContent = Content.Current as IEntityContent;
                                if (currentEntityContent != null)
                                {
                                    if (entityContent.EntityGuid == currentEntityContent.EntityGuid)
                                    {
                                        allPreparedContentAlreadyPrepared = true;
                                        break;
                                    }
                                }
                            }
                        }

                        if (!allPreparedContentAlreadyPrepared)
                        {
                            ITileContent currentTileContent = Content.Current;
                            if (currentTileContent != null)
                            {
                                var contentList = new List<ITileContent> { currentTileContent };

                                // Needs a positive lead time and the old group's consent. The
                                // timer starts before Prepare, so a completion signalled during
                                // Prepare finds it enabled and applies the content.
                                if (PreparationTime > TimeSpan.Zero && oldContent.CanPrepare(contentList))
                                {
                                    SetReplacementTimer(PreparationTime);
                                    oldContent.Prepare(new List<ITileContent> { Content.Current });
                                    preparingReplacement = true;
                                }
                            }
                        }
                    }
                }

                // if we are not preparing the content we should apply it now
                if (preparingReplacement == false)
                {
                    m_logger.Debug?.Trace("OnContentChanged -> we are not preparing the content so apply it now");
                    ApplyContent();
                }
            }
            finally
            {
                // Cleared even if applying throws, so later state changes update
                // State.IsContentCycling again.
                m_isApplyingContent = false;
            }
        }

        /// <summary>
        /// Moves the group event subscriptions to the current group, hands the group to the tile,
        /// and starts cycling when the group reports it is running with more than one item; that
        /// count includes items ignored when cycling.
        /// </summary>
        private void ApplyContent()
        {
            var content = Content;

            // Detaching m_oldContent here rather than in OnContentChanged keeps the old group's
            // PrepareContentsDone wired while a replacement is pending.
            UnsubscribeContent(m_oldContent);
            SubscribeContent(content);
            m_oldContent = null;

            m_tile.ApplyContent(content);

            // if the content is in running state we should automatically start cycling
            if (content is ISequenceableContent && content.Contents.Count > 1 &&
                ((ISequenceableContent)content).IsRunning)
            {
                Play();
            }
        }

        /// <summary>
        /// When PreparationTime is zero or less, both Preparing and WaitingForDisplay become
        /// Displaying, so content advances without a preparation phase.
        /// </summary>
        private SequencerState OnSequencerStateCoerceValue(SequencerState proposedState)
        {
            if (proposedState == SequencerState.WaitingForDisplay ||
                proposedState == SequencerState.Preparing)
            {
                if (PreparationTime <= TimeSpan.Zero)
                {
                    return SequencerState.Displaying;
                }
            }

            return proposedState;
        }

        /// <summary>
        /// Does the work of each newly entered state. Every assignment to SequencerState in this
        /// switch re-enters this method before the assignment returns. For example, Preparing runs
        /// PrepareNextContent and then the WaitingForDisplay timer setup in the same call.
        /// </summary>
        private void OnSequencerStateChanged()
        {
            if (m_tile != null)
            {
                m_logger.TraceDebug(
                    $"OnSequencerStateChanged -> master count = {s_masterCount} - tile number = {m_tile.TileNumber} - sequencer state = {this.SequencerState}");
            }
            // Logs the full group list, but only when at least one item takes part in cycling.
            if ((this.Contents?.Count ?? 0) > 0)
            {
                var contents = Content.Contents;
                foreach (var content in contents)
                {
                    m_logger.TraceDebug($"tile content #{contents.IndexOf(content)}: {content.Title}");
                }
            }

            // Mirrors whether sequencing is active onto the external state, except during a
            // content change, so that change's Idle reset doesn't switch State.IsContentCycling
            // off.
            if (State != null && m_isApplyingContent == false)
            {
                State.IsContentCycling = (this.SequencerState != SequencerState.Idle);
            }

            switch (this.SequencerState)
            {
                case SequencerState.Idle:
                    // With state Idle the tick handler returns before counting, so this target
                    // isn't used until the next state sets one.
                    SetSequencingTimer(TimeSpan.Zero);
                    PrepareContents();
                    break;
                case SequencerState.WaitingForBaseline:
                    // With no current item the baseline stays zero and the state remains
                    // WaitingForBaseline, which the tick handler's switch doesn't advance.
                    m_baselineWaitTime = 0;
                    if (Content != null && Content.Current != null)
                    {
                        // Truncated to whole seconds; a 7.5 second dwell gives a baseline of 7.
                        m_baselineWaitTime = (uint)Content.Current.DwellTime.TotalSeconds;
                        m_isWaitingForBaseline = true;
                        this.SequencerState = SequencerState.WaitingForPrepare;
                    }
                    break;
                case SequencerState.WaitingForPrepare:
                    {
                        bool waitingForTheNextInterval = false;
                        var content = Content;
                        if (content != null)
                        {
                            var tileContent = content.Current;
                            if (tileContent != null)
                            {
                                // Waits dwell minus lead time, so a 10 s dwell with a 1 s lead
                                // gives 9 ticks before preparing; a dwell not above the lead time
                                // goes straight to Preparing.
                                if (tileContent.DwellTime > PreparationTime)
                                {
                                    var sequenceTime = tileContent.DwellTime - PreparationTime;
                                    SetSequencingTimer(sequenceTime);
                                    waitingForTheNextInterval = true;
                                }
                            }
                        }

                        if (waitingForTheNextInterval == false)
                        {
                            this.SequencerState = SequencerState.Preparing;
                        }
                    }
                    break;
                case SequencerState.Preparing:
                    // Asks the group to prepare the item after the current one before the display
                    // wait starts.
                    PrepareNextContent();
                    this.SequencerState = SequencerState.WaitingForDisplay;
                    break;
                case SequencerState.WaitingForDisplay:
                    // Waits one lead time before showing it; with a 10 s dwell, 9 plus 1 ticks
                    // make up one dwell.
                    SetSequencingTimer(PreparationTime);
                    break;
                case SequencerState.Displaying:
                    {
                        // If the tile is attached to a remoting page, do not apply the next content
                        bool isRemotingTile = false;
                        if (m_tile != null)
                        {
                            var monitorCtx = m_tile.DataContext as IMonitorContext;
                            // A tile whose monitor page is a remoting page stays in Displaying and
                            // never advances.
                            isRemotingTile = monitorCtx?.ActivePage is IRemotingPage;
                        }

                        // Sequencing is disabled for remote tiles
                        if (isRemotingTile == false)
                        {
                            // After a detected desync, jumps to the item the master count selects
                            // instead of stepping to the next one.
                            if (s_isForceSequenceSyncing && m_isOutOfSync)
                            {
                                SetCurrentContent(GetTileContentToDisplay());
                                m_isOutOfSync = false;
                            }
                            else
                            {
                                ApplyNextContent();
                            }
                            // Starts the next dwell; re-entry sets the wait target from the newly
                            // current item's dwell time.
                            this.SequencerState = SequencerState.WaitingForPrepare;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Copies the new state's content unless the state is null or the tile discards events;
        /// OnPropertyStateChanged calls it between detaching the old state and attaching the new
        /// one.
        /// </summary>
        private void OnStateChanged()
        {
            if (this.State == null)
            {
                return;
            }

            if (m_tile.DiscardEvents)
            {
                return;
            }

            ApplyStateContent();
        }

        /// <summary>
        /// When paused sequences are configured for preparation, asks the group to prepare the
        /// previous and next items, dropping the duplicate; with exactly two cycling items both are
        /// the same item, so the list has one entry.
        /// </summary>
        private void PrepareContents()
        {
            if (Content != null && s_preparePausedSequenceContents)
            {
                m_logger.Debug?.Trace("PrepareContents -> ");
                var contents = new List<ITileContent>();
                var prevContent = RetrievePrevContent();
                if (prevContent != null)
                {
                    contents.Add(prevContent);
                }
                var nextContent = RetrieveNextContent();
                if (nextContent != null && !contents.Contains(nextContent))
                {
                    contents.Add(nextContent);
                }
                if (contents.Count > 0 && Content.CanPrepare(contents))
                {
                    Content.Prepare(contents);
                }
            }
        }

        private void PrepareNextContent()
        {
            ITileContent content = RetrieveNextContent();
            PrepareContent(content);
        }

        /// <summary>
        /// Does nothing without a group or an item, or when the group declines through CanPrepare.
        /// </summary>
        private void PrepareContent(ITileContent content)
        {
            if (Content != null && content != null)
            {
                var contentList = new List<ITileContent> { content };

                if (Content.CanPrepare(contentList))
                {
                    Content.Prepare(contentList);
                }
            }
        }

        /// <summary>
        /// Neighbour of the group's current item in cycling order.
        /// </summary>
        private ITileContent RetrieveNextContent()
        {
            ITileContent content = Content?.Current;
            return RetrieveNextContent(content);
        }

        /// <summary>
        /// Wraps around the filtered list and needs at least two items. With A, B, C, item C gives
        /// A; an item not in the list has IndexOf -1, so it also gives A.
        /// </summary>
        private ITileContent RetrieveNextContent(ITileContent content)
        {
            IList<ITileContent> contents = Contents;
            if (contents != null && content != null && contents.Count > 1)
            {
                int index = contents.IndexOf(content) + 1;
                if (index >= contents.Count)
                {
                    index = 0;
                }

                return contents[index];
            }

            return null;
        }

        /// <summary>
        /// Steps backwards the same way: with A, B, C, item A gives C, and an item missing from the
        /// list (index -1, then -2) gives the last one.
        /// </summary>
        private ITileContent RetrievePrevContent()
        {
            ITileContent content = Content?.Current;
            IList<ITileContent> contents = Contents;
            if (content != null && contents.Count > 1)
            {
                int index = contents.IndexOf(content) - 1;
                if (index < 0)
                {
                    index = contents.Count - 1;
                }

                return contents[index];
            }

            return null;
        }

        /// <summary>
        /// Restarts the per-state countdown driven by master ticks; fractional seconds are dropped,
        /// so 1.9 s waits one tick.
        /// </summary>
        private void SetSequencingTimer(TimeSpan dwellTime)
        {
            m_secondsCount = 0;
            m_currentDwellTime = (int)dwellTime.TotalSeconds;
        }

        /// <summary>
        /// Stops any pending replacement wait first, so each call restarts the full interval; a
        /// zero interval leaves the timer stopped.
        /// </summary>
        private void SetReplacementTimer(TimeSpan preparationTime)
        {
            m_timerReplacement.Stop();

            if (preparationTime != TimeSpan.Zero)
            {
                m_timerReplacement.Interval = preparationTime;
                m_timerReplacement.Start();
            }
        }

        #endregion

        #region Private Static Methods

        /// <summary>
        /// Returns null for objects that aren't a TileSequencer.
        /// </summary>
        private static object OnPropertyContentCoerceValue(DependencyObject d, object baseValue)
        {
            var sequencer = d as TileSequencer;
            if (sequencer != null)
            {
                return sequencer.OnContentCoerceValue(baseValue as ITileContentGroup);
            }

            return null;
        }

        private static void OnPropertyContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sequencer = d as TileSequencer;
            if (sequencer != null)
            {
                sequencer.OnContentChanged(e.OldValue as ITileContentGroup);
            }
        }

        /// <summary>
        /// Non-sequencer objects or non-SequencerState values coerce to null.
        /// </summary>
        private static object OnPropertySequencerStateCoerceValue(DependencyObject d, object baseValue)
        {
            var sequencer = d as TileSequencer;
            if (sequencer != null && baseValue is SequencerState)
            {
                return sequencer.OnSequencerStateCoerceValue((SequencerState)baseValue);
            }

            return null;
        }

        private static void OnPropertySequencerStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sequencer = d as TileSequencer;
            sequencer?.OnSequencerStateChanged();
        }

        /// <summary>
        /// Detaches the old state's events, copies the new state's content, then attaches the new
        /// state's events.
        /// </summary>
        private static void OnPropertyStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sequencer = d as TileSequencer;
            if (sequencer != null)
            {
                sequencer.UnsubscribeState(e.OldValue as TileState);
                sequencer.OnStateChanged();
                sequencer.SubscribeState(e.NewValue as TileState);
            }
        }

        #endregion

        #region Event Handlers

        private void OnStateContentChanged(object sender, EventArgs e)
        {
            ApplyStateContent();
        }

        /// <summary>
        /// Manual stepping applies only while paused; remote sequenceable content and a running
        /// sequence ignore it.
        /// </summary>
        private void OnStateGotoNextContentInCycle(object sender, EventArgs e)
        {
            // NOTE: Do not invalidate commands here

            if (this.State.Content is IRemoteSequenceableContent)
            {
                return;
            }

            // GotoNextContentInCycle only allow apply next content when we are Idle
            // IRemoteSequenceableContent container has already handle the goto next
            if (this.SequencerState == SequencerState.Idle)
            {
                ApplyNextContent();
            }
        }

        private void OnStateGotoPrevContentInCycle(object sender, EventArgs e)
        {
            // NOTE: Do not invalidate commands here

            if (this.State.Content is IRemoteSequenceableContent)
            {
                return;
            }

            if (this.SequencerState == SequencerState.Idle)
            {
                ApplyPrevContent();
            }
        }

        /// <summary>
        /// Starts or pauses cycling to match the external flag when the state's content is local
        /// and has more than one item, ignored ones counted. It then invalidates the three cycling
        /// commands, with the content as parameter.
        /// </summary>
        private void OnStateIsContentCyclingChanged(object sender, EventArgs e)
        {
            if (this.State.Content != null &&
                State.Content is IRemoteSequenceableContent == false &&
                this.State.Content.Contents.Count > 1)
            {
                if (this.State.IsContentCycling)
                {
                    Play();
                }
                else
                {
                    Pause();
                }
            }

            // invalidate commands when the content cycling changes
            var content = this.State.Content;
            this.Workspace.CommandManager.InvalidateCommands(new Guid[] {
                    WorkspaceCommands.ToggleStartStopCycling,
                    WorkspaceCommands.GotoNextContentInCycle,
                    WorkspaceCommands.GotoPrevContentInCycle },
                    content);
        }

        private void OnContentCurrentChanged(object sender, EventArgs eventArgs)
        {
            if (this.SequencerState == SequencerState.Idle)
            {
                // Queued at Input priority, so preparing the neighbours runs after the current
                // change notification returns, and only while paused.
                this.Dispatcher.BeginInvoke(new Action(PrepareContents), DispatcherPriority.Input);
            }
        }

        private void OnPrepareContentsDone(object sender, EventArgs e)
        {
            // The replacement timer is enabled only while a replacement waits, so other
            // preparations finishing don't trigger an apply; stopping it prevents a second apply
            // on its tick.
            if (m_timerReplacement.IsEnabled)
            {
                m_timerReplacement.Stop();
                m_logger.Debug?.Trace("OnPrepareContentsDone -> preparation is done");
                ApplyContent();
            }
        }

        #endregion

        #region Static Event Handlers

        /// <summary>
        /// Runs on the master timer's dispatcher and fans out to every subscribed instance.
        /// </summary>
        private static void OnMasterTimerTick(object sender, EventArgs e)
        {
            s_masterCount++;
            s_masterTimerCountChanged?.Invoke();
        }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Advances the state machine once per master tick. While alignment is pending and the
        /// baseline is 1 to 30 seconds, progress follows the shared count: preparation starts when
        /// the remainder reaches the wait target, and display happens at the next multiple of the
        /// baseline, so tiles with the same dwell switch together. Otherwise it counts its own
        /// ticks against the target.
        /// </summary>
        private void OnMasterTimerCountChanged()
        {
            if (this.SequencerState == SequencerState.Idle)
                return;

            // Baseline Sequencing
            if (m_isWaitingForBaseline && m_baselineWaitTime > 0 && m_baselineWaitTime <= MaxBaseLineWaitTime)
            {
                // With a baseline of 10 and a target of 9, count 59 leaves remainder 9, so
                // Preparing then WaitingForDisplay with target 1; count 60 leaves 0, so
                // Displaying, and alignment ends.
                uint remainder = s_masterCount % m_baselineWaitTime;
                if (remainder == 0)
                {
                    m_isWaitingForBaseline = false;
                    this.SequencerState = SequencerState.Displaying;
                }
                else if (remainder >= m_currentDwellTime && this.SequencerState == SequencerState.WaitingForPrepare)
                {
                    this.SequencerState = SequencerState.Preparing;
                }
            }
            else
            {
                // Outside alignment, the state advances once this instance's own count reaches the
                // target set when the state was entered.
                m_secondsCount++;
                if (m_secondsCount >= m_currentDwellTime)
                {
                    m_secondsCount = 0;
                    switch (this.SequencerState)
                    {
                        case SequencerState.WaitingForPrepare:
                            this.SequencerState = SequencerState.Preparing;
                            break;
                        case SequencerState.WaitingForDisplay:
                            this.SequencerState = SequencerState.Displaying;
                            break;
                    }
                }
            }

            // Runs on every non-idle tick after the step above. When the item chosen from the
            // master count differs by UniqueId from the current one, it prepares that item and
            // forces Displaying, which then jumps to it.
            if (s_isForceSequenceSyncing)
            {
                var tileSequencedContent = this.GetTileContentToDisplay();

                if (tileSequencedContent != null && Content?.Current != null &&
                    tileSequencedContent.UniqueId != Content.Current.UniqueId)
                {
                    m_logger.Info?.Trace("The content is out of sync. We should be displaying " + tileSequencedContent.Title +
                                         " but we are displaying " + Content.Current.Title);
                    m_isOutOfSync = true;
                    this.PrepareContent(tileSequencedContent);
                    this.SequencerState = SequencerState.Displaying;
                }
            }
        }

        /// <summary>
        /// Calculates the content to be displayed based on a master timer for a given content list.
        /// </summary>
        private ITileContent GetTileContentToDisplay()
        {
            IList<ITileContent> contents = Contents;
            var totalElements = this.GetTotalContentDwellTime().TotalSeconds;
            // Position within one full cycle of all dwell times. With A 5, B 10 and C 5 the total
            // is 20, so master count 47 gives 7. The loop picks the item whose cumulative start is
            // at or below 7 and whose next item starts above it: A starts at 0, B at 5 and C at
            // 15, so B is returned.
            var remainder = s_masterCount % totalElements;

            if (contents != null && contents.Count > 1)
            {
                foreach (var tileContent in contents)
                {
                    var nextContent = RetrieveNextContent(tileContent);
                    var cumulativeDwellTimeNextElement = GetCumulativeDwellTime(nextContent).TotalSeconds;
                    var cumulativeDwellTimeCurrentElement = GetCumulativeDwellTime(tileContent).TotalSeconds;

                    if (nextContent != null && cumulativeDwellTimeCurrentElement <= remainder)
                    {
                        // A next start of 0 means the next item wraps to the first, so the last
                        // item covers the rest of the cycle; remainder 17 selects C.
                        if (remainder < cumulativeDwellTimeNextElement || cumulativeDwellTimeNextElement == 0)
                        {
                            return tileContent;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Calculates the cumulative dwell time of all elements prior to the given content.
        /// </summary>
        private TimeSpan GetCumulativeDwellTime(ITileContent content)
        {
            IList<ITileContent> contents = Contents;
            if (contents != null && content != null)
            {
                // An item not in the list gives index -1, so the loop doesn't run and the sum is
                // zero, the same as for the first item.
                var index = contents.IndexOf(content);
                var dwellTime = TimeSpan.Zero;
                for (int i = 0; i < index; i++)
                {
                    dwellTime += contents[i].DwellTime;
                }
                return dwellTime;
            }
            return TimeSpan.Zero;
        }

        /// <summary>
        /// Calculates the dwell time of all elements in the content list.
        /// </summary>
        private TimeSpan GetTotalContentDwellTime()
        {
            IList<ITileContent> contents = Contents;
            if (contents != null)
            {
                TimeSpan totalDwellTime = TimeSpan.Zero;
                // Sums the dwell time of every cycling item, fractions included.
                contents.ForEach(camera => totalDwellTime += camera.DwellTime);
                return totalDwellTime;
            }
            return TimeSpan.Zero;
        }

        /// <summary>
        /// Fires when preparation used the whole lead time without finishing; the content is
        /// applied anyway, and the timer is stopped so it fires only once.
        /// </summary>
        private void OnTimerReplacementTick(object sender, EventArgs e)
        {
            m_timerReplacement.Stop();
            m_logger.Debug?.Trace("OnTimerReplacementTick ->");
            ApplyContent();
        }

        #endregion

        #region IDispose

        /// <summary>
        /// Only explicit disposal cleans up, and the finalizer path does nothing. The flag makes a
        /// second call return without effect.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing && m_isDisposed == false)
            {
                m_isDisposed = true;

                s_masterTimerCountChanged -= OnMasterTimerCountChanged;

                lock (s_masterTimerLock)
                {
                    // The last instance detaches and stops the shared timer; s_masterCount is
                    // kept, so alignment continues from the same count when a new instance
                    // restarts the timer.
                    s_tileSequencerInstancesCount--;
                    if (s_tileSequencerInstancesCount == 0)
                    {
                        s_masterTimer.Tick -= OnMasterTimerTick;
                        s_masterTimer.Stop();
                    }
                }

                UnsubscribeState(State);
                UnsubscribeContent(Content);
                UnsubscribeContent(m_oldContent);

                if (m_timerReplacement != null)
                {
                    m_timerReplacement.Stop();
                    m_timerReplacement.Tick -= OnTimerReplacementTick;
                    m_timerReplacement = null;
                }

                m_logger.Dispose();
                // Replaced with the null logger so logging calls after disposal, such as from an
                // already queued dispatcher call, still have a target.
                m_logger = GlobalLogManager.NullLogger;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~TileSequencer()
        {
            Dispose(false);
        }
        #endregion
    }
}
