/*
 * Builds one ControlStates object for each playback situation, such as live, paused, rewinding or
 * end reached, and exposes each as a static property that the playback control strip can pick
 * from. The static constructor calls Initialize. Initialize first nulls every property through
 * Cleanup, then creates each state with the name of the matching ePlaybackState member and runs
 * that state's Setup method right away. Each Setup method changes only its own state object:
 * button enabled flags, visibility, checked flags, icons, and tooltip text fetched from TLanguage
 * by numeric id. Anything a Setup method leaves alone keeps whatever the ControlStates constructor
 * gave it, and every property is null between a call to Cleanup and the next Initialize.
 */
namespace Lantedor.Synergis.Tiles.Helpers
{
    using System.Windows;
    using Lantedor.Sentinel.Resources;
    using MediumImage = Lantedor.Sentinel.Common.Enumerations.Images.MediumImage;
    using SmallImage = Lantedor.Sentinel.Common.Enumerations.Images.SmallImage;

    /// <summary>
    /// Helper class to make all global playback control states
    /// </summary>
    public static class PlaybackControlStatesHelper
    {
        #region Fields

        /// <summary>
        /// Holds all state visualization we display in the playback control strip.
        /// </summary>
        private enum ePlaybackState
        {
            /// <summary>State is still invalid. This is the starting state.</summary>
            None = 0,

            /// <summary>Playing forward</summary>
            Playing,

            /// <summary>Playback is paused.</summary>
            Paused,

            /// <summary>Playback is paused and it's possible to frame by frame backward.</summary>
            PausedReverse,

            /// <summary>Playback is paused and it's not possible to frame by frame forward.</summary>
            PausedNoFrameByFrame,

            /// <summary>Playback is paused and it's not possible to frame by frame backward.</summary>
            PausedReverseNoFrameByFrame,

            /// <summary>Playing fast. Go live button is shown.</summary>
            FastForwarding,

            /// <summary>Playing backward</summary>
            Rewinding,

            /// <summary>Playing backward faster</summary>
            FastRewinding,

            /// <summary>Playing backward but server does not support smoothness.</summary>
            RewindingSmoothNotSupported,

            /// <summary>Playing slightly faster than live.</summary>
            PlayingInSlowMotion,

            /// <summary>Paused during slight fast forward.</summary>
            PausedInSlowMotion,

            /// <summary>Playing backward in slow motion</summary>
            PlayingReverseInSlowMotion,

            /// <summary>Paused during slow backward.</summary>
            PausedReverseInSlowMotion,

            /// <summary>Playback is stopped</summary>
            Stopped,

            /// <summary>Cannot playback anything; range is not inside the playback range.</summary>
            Invalid,

            /// <summary>Live mode</summary>
            Live,

            /// <summary>Live with no playback. Can't do anything except record.</summary>
            LiveNoPlayback,

            /// <summary>Live, but cache unavailable.</summary>
            LiveNoCache,

            /// <summary>Waiting for recorded video (after trying to playback too far in the cache.</summary>
            WaitingForRecordedVideo,

            /// <summary>Playback has reached the begining of the playback range (or the goto time)</summary>
            BeginReached,

            /// <summary>Playback has reached the end, we're live.</summary>
            EndReached,

            /// <summary>Playback is rewinding but the server does not have any smooth rewinding support</summary>
            RewindingPauseNotSupported,

            /// <summary>Playback is playing at the max speed possible.</summary>
            PlayingForwardMaxSpeed,

            /// <summary>We've reached the maximum rewind speed supported by the server</summary>
            RewindingMaxSpeed,

            /// <summary>We've reached the end of a video file.</summary>
            EndReachedVideoFile,

            /// <summary>Slow motion and we've reached the fastest speed supported by the server</summary>
            SlowMotionMaxSpeed,

            /// <summary>Slow motion rewind and we've reached the fastest speed supported by the server</summary>
            SlowMotionRewindMaxSpeed,
        };

        #endregion Fields

        #region Properties

        /// <summary>
        /// All state properties have private setters, so only Initialize and Cleanup in this class
        /// assign them. Callers receive shared instances, so a change a caller makes to a returned
        /// object is seen by everyone who reads the same property until Initialize replaces that
        /// object.
        /// </summary>
        public static ControlStates BeginReached { get; private set; }

        public static ControlStates EndReached { get; private set; }

        public static ControlStates FastForwarding { get; private set; }

        public static ControlStates Invalid { get; private set; }

        public static ControlStates Live { get; private set; }

        public static ControlStates LiveNoCache { get; private set; }

        public static ControlStates LiveNoPlayback { get; private set; }

        public static ControlStates Paused { get; private set; }

        public static ControlStates PausedReverse { get; private set; }

        public static ControlStates PausedNoFrameByFrame { get; private set; }

        public static ControlStates PausedReverseNoFrameByFrame { get; private set; }

        public static ControlStates PausedInSlowMotion { get; private set; }

        public static ControlStates PausedReverseInSlowMotion { get; private set; }

        public static ControlStates Playing { get; private set; }

        public static ControlStates PlayingInSlowMotion { get; private set; }

        public static ControlStates PlayingReverseInSlowMotion { get; private set; }

        public static ControlStates FastRewinding { get; private set; }

        public static ControlStates Rewinding { get; private set; }

        public static ControlStates RewindingSmoothNotSupported { get; private set; }

        public static ControlStates Stopped { get; private set; }

        public static ControlStates WaitingForRecordedVideo { get; private set; }

        public static ControlStates RewindingPauseNotSupported { get; private set; }

        public static ControlStates PlayingForwardMaxSpeed { get; private set; }

        public static ControlStates RewindingMaxSpeed { get; private set; }

        public static ControlStates EndReachedVideoFile { get; private set; }

        public static ControlStates SlowMotionMaxSpeed { get; private set; }

        public static ControlStates SlowMotionRewindMaxSpeed { get; private set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes the <see cref="PlaybackControlStatesHelper"/> class.
        /// </summary>
        static PlaybackControlStatesHelper()
        {
            // Because Initialize runs here, every state property is already built the first time
            // any member of this class is touched. Callers see null values only after calling
            // Cleanup themselves.
            Initialize();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Sets every state property back to null, dropping this class's references to the current
        /// objects; callers that kept a reference still hold the old object. Until Initialize runs
        /// again, each property returns null, and code that dereferences a state in that window
        /// throws a NullReferenceException.
        /// </summary>
        public static void Cleanup()
        {
            // Clear all structures.
            Live = null;
            LiveNoPlayback = null;
            LiveNoCache = null;
            Playing = null;
            Paused = null;
            PausedReverse = null;
            PausedNoFrameByFrame = null;
            PausedReverseNoFrameByFrame = null;
            FastForwarding = null;
            Rewinding = null;
            FastRewinding = null;
            RewindingSmoothNotSupported = null;
            PlayingInSlowMotion = null;
            PausedInSlowMotion = null;
            PlayingReverseInSlowMotion = null;
            PausedReverseInSlowMotion = null;
            WaitingForRecordedVideo = null;
            RewindingPauseNotSupported = null;
            Stopped = null;
            Invalid = null;
            BeginReached = null;
            EndReached = null;
            PlayingForwardMaxSpeed = null;
            RewindingMaxSpeed = null;
            EndReachedVideoFile = null;
            SlowMotionMaxSpeed = null;
            SlowMotionRewindMaxSpeed = null;
        }

        /// <summary>
        /// Inits the control states.
        /// </summary>
        public static void Initialize()
        {
            // Clearing first means a repeated Initialize replaces every state with a new object
            // instead of editing the existing ones, so changes a caller made to an old instance do
            // not carry over. TLanguage.GetString also runs again for every tooltip on each call.
            Cleanup();

            // Each pair of lines must stay in this order, because the Setup method reads the
            // property it configures; calling it before the assignment would dereference the null
            // left by Cleanup and throw. The name comes from the enum member's ToString, so
            // ePlaybackState.Live gives "Live", and renaming an enum member changes the state's
            // name.
            Live = new ControlStates(ePlaybackState.Live.ToString());
            SetupLive();

            LiveNoPlayback = new ControlStates(ePlaybackState.LiveNoPlayback.ToString());
            SetupLiveNoPlayback();

            LiveNoCache = new ControlStates(ePlaybackState.LiveNoCache.ToString());
            SetupLiveNoCache();

            Playing = new ControlStates(ePlaybackState.Playing.ToString());
            SetupPlaying();

            Paused = new ControlStates(ePlaybackState.Paused.ToString());
            SetupPaused();

            PausedReverse = new ControlStates(ePlaybackState.PausedReverse.ToString());
            SetupPausedReverse();

            // The paused states are split four ways here (forward or reverse, with or without
            // frame by frame), and each gets its own object, so disabling buttons in one leaves
            // the others unchanged.
            PausedNoFrameByFrame = new ControlStates(ePlaybackState.PausedNoFrameByFrame.ToString());
            SetupPausedNoFrameByFrame();

            PausedReverseNoFrameByFrame = new ControlStates(ePlaybackState.PausedReverseNoFrameByFrame.ToString());
            SetupPausedReverseNoFrameByFrame();

            FastForwarding = new ControlStates(ePlaybackState.FastForwarding.ToString());
            SetupFastForwarding();

            Rewinding = new ControlStates(ePlaybackState.Rewinding.ToString());
            SetupRewinding();

            FastRewinding = new ControlStates(ePlaybackState.FastRewinding.ToString());
            SetupFastRewinding();

            RewindingSmoothNotSupported = new ControlStates(ePlaybackState.RewindingSmoothNotSupported.ToString());
            SetupRewindingSmoothNotSupported();

            PlayingInSlowMotion = new ControlStates(ePlaybackState.PlayingInSlowMotion.ToString());
            SetupPlayingInSlowMotion();

            PausedInSlowMotion = new ControlStates(ePlaybackState.PausedInSlowMotion.ToString());
            SetupPausedInSlowMotion();

            PlayingReverseInSlowMotion = new ControlStates(ePlaybackState.PlayingReverseInSlowMotion.ToString());
            SetupPlayingReverseInSlowMotion();

            PausedReverseInSlowMotion = new ControlStates(ePlaybackState.PausedReverseInSlowMotion.ToString());
            SetupPausedReverseInSlowMotion();

            WaitingForRecordedVideo = new ControlStates(ePlaybackState.WaitingForRecordedVideo.ToString());
            SetupWaitingForRecordedVideo();

            Stopped = new ControlStates(ePlaybackState.Stopped.ToString());
            SetupStopped();

            Invalid = new ControlStates(ePlaybackState.Invalid.ToString());
            SetupInvalid();

            BeginReached = new ControlStates(ePlaybackState.BeginReached.ToString());
            SetupBeginReached();

            EndReached = new ControlStates(ePlaybackState.EndReached.ToString());
            SetupEndReached();

            RewindingPauseNotSupported = new ControlStates(ePlaybackState.RewindingPauseNotSupported.ToString());
            SetupRewindingPauseNotSupported();

            PlayingForwardMaxSpeed = new ControlStates(ePlaybackState.PlayingForwardMaxSpeed.ToString());
            SetupPlayingForwardMaxSpeed();

            RewindingMaxSpeed = new ControlStates(ePlaybackState.RewindingMaxSpeed.ToString());
            SetupRewindingMaxSpeed();

            EndReachedVideoFile = new ControlStates(ePlaybackState.EndReachedVideoFile.ToString());
            SetupEndReachedVideoFile();

            SlowMotionMaxSpeed = new ControlStates(ePlaybackState.SlowMotionMaxSpeed.ToString());
            SetupSlowMotionMaxSpeed();

            // This is the last state built. A new state needs an ePlaybackState member, a
            // property, a line in Cleanup and a construct-then-setup pair here; without the pair
            // its property stays null after Cleanup.
            SlowMotionRewindMaxSpeed = new ControlStates(ePlaybackState.SlowMotionRewindMaxSpeed.ToString());
            SetupSlowMotionRewindMaxSpeed();
        }

        /// <summary>
        /// Set up for slow motion rewind at max speed.
        /// </summary>
        private static void SetupSlowMotionRewindMaxSpeed()
        {
            // Cannot reverse when in slow motion rewind.
            SlowMotionRewindMaxSpeed.ButtonReverse.Enabled = false;
            // Forward stays available while reverse is off. SetupSlowMotionMaxSpeed mirrors this
            // with reverse on and fast forward off. Both give the play button the pause icons and
            // tooltip id 1250, and no other state in this class uses that id.
            SlowMotionRewindMaxSpeed.ButtonFastForward.Enabled = true;

            SlowMotionRewindMaxSpeed.ButtonPlay.Tooltip = TLanguage.GetString(1250);
            SlowMotionRewindMaxSpeed.ButtonPlay.SmallImage = SmallImage.IconPause32;
            SlowMotionRewindMaxSpeed.ButtonPlay.MediumImage = MediumImage.Pause48;
            SlowMotionRewindMaxSpeed.ButtonPlay.Enabled = true;
        }

        /// <summary>
        /// Set up for slow motion max speed.
        /// </summary>
        private static void SetupSlowMotionMaxSpeed()
        {
            // Cannot fast forward when in slow motion.
            SlowMotionMaxSpeed.ButtonReverse.Enabled = true;
            // Unlike PlayingInSlowMotion and the paused slow-motion states, this method does not
            // set ButtonSlowMotion.Checked, so it keeps the constructor value.
            SlowMotionMaxSpeed.ButtonFastForward.Enabled = false;

            SlowMotionMaxSpeed.ButtonPlay.Tooltip = TLanguage.GetString(1250);
            SlowMotionMaxSpeed.ButtonPlay.SmallImage = SmallImage.IconPause32;
            SlowMotionMaxSpeed.ButtonPlay.MediumImage = MediumImage.Pause48;
            SlowMotionMaxSpeed.ButtonPlay.Enabled = true;
        }

        /// <summary>
        /// Set up for rewinding at max speed state.
        /// </summary>
        private static void SetupRewindingMaxSpeed()
        {
            // Mirrors SetupPlayingForwardMaxSpeed: here reverse is disabled and fast forward
            // enabled. The play button gets the same rewind icons and tooltip id 1249 in both
            // states.
            RewindingMaxSpeed.ButtonReverse.Enabled = false;
            RewindingMaxSpeed.ButtonFastForward.Enabled = true;
            RewindingMaxSpeed.ButtonPlay.Tooltip = TLanguage.GetString(1249);
            RewindingMaxSpeed.ButtonPlay.SmallImage = SmallImage.IconRewind32;
            RewindingMaxSpeed.ButtonPlay.MediumImage = MediumImage.Rewind48;
            RewindingMaxSpeed.ButtonPlay.Enabled = true;
        }

        /// <summary>
        /// Set up for playing at max speed state.
        /// </summary>
        private static void SetupPlayingForwardMaxSpeed()
        {
            // Reaching the top forward speed disables only the fast-forward button; reverse is set
            // enabled, so a change of direction is still offered.
            PlayingForwardMaxSpeed.ButtonFastForward.Enabled = false;
            PlayingForwardMaxSpeed.ButtonReverse.Enabled = true;

            // Setting button play for rewinding.
            PlayingForwardMaxSpeed.ButtonPlay.Tooltip = TLanguage.GetString(1249);
            PlayingForwardMaxSpeed.ButtonPlay.SmallImage = SmallImage.IconRewind32;
            PlayingForwardMaxSpeed.ButtonPlay.MediumImage = MediumImage.Rewind48;
            PlayingForwardMaxSpeed.ButtonPlay.Enabled = true;
        }

        /// <summary>
        /// At the beginning reverse is disabled and fast forward stays enabled. The play button
        /// stays enabled with the rewind icons, unlike EndReached, where it is disabled.
        /// </summary>
        private static void SetupBeginReached()
        {
            // Setting buttons.
            BeginReached.ButtonFastForward.Enabled = true;
            BeginReached.ButtonReverse.Enabled = false;

            // Setting button play for rewinding.
            BeginReached.ButtonPlay.Tooltip = TLanguage.GetString(1249);
            BeginReached.ButtonPlay.SmallImage = SmallImage.IconRewind32;
            BeginReached.ButtonPlay.MediumImage = MediumImage.Rewind48;
            BeginReached.ButtonPlay.Enabled = true;
        }

        /// <summary>
        /// Mirrors BeginReached, with fast forward disabled and reverse enabled, and it also
        /// disables play. Of these three buttons, only reverse is switched on at the end of the
        /// range.
        /// </summary>
        private static void SetupEndReached()
        {
            // Setting buttons.
            EndReached.ButtonFastForward.Enabled = false;
            EndReached.ButtonReverse.Enabled = true;

            // Setting button play for rewinding.
            EndReached.ButtonPlay.Tooltip = TLanguage.GetString(1249);
            EndReached.ButtonPlay.SmallImage = SmallImage.IconRewind32;
            EndReached.ButtonPlay.MediumImage = MediumImage.Rewind48;
            EndReached.ButtonPlay.Enabled = false;
        }

        /// <summary>
        /// Unlike EndReached, play stays enabled here and gets tooltip id 853 and the play-faster
        /// icons, which no other state in this class uses; jump forward is disabled as well.
        /// </summary>
        private static void SetupEndReachedVideoFile()
        {
            // Setting buttons.
            EndReachedVideoFile.ButtonReverse.Enabled = true;
            EndReachedVideoFile.ButtonFastForward.Enabled = false;
            EndReachedVideoFile.ButtonJumpForward.Enabled = false;

            EndReachedVideoFile.ButtonPlay.Tooltip = TLanguage.GetString(853);
            EndReachedVideoFile.ButtonPlay.SmallImage = SmallImage.IconPlayFaster32;
            EndReachedVideoFile.ButtonPlay.MediumImage = MediumImage.PlayFaster48;
            EndReachedVideoFile.ButtonPlay.Enabled = true;
        }

        /// <summary>
        /// Only the play button's tooltip and icons change, and no enabled flag is touched. Fast
        /// forward therefore keeps its constructor value here rather than being disabled as in
        /// PlayingForwardMaxSpeed.
        /// </summary>
        private static void SetupFastForwarding()
        {
            FastForwarding.ButtonPlay.Tooltip = TLanguage.GetString(1249);
            FastForwarding.ButtonPlay.SmallImage = SmallImage.IconRewind32;
            FastForwarding.ButtonPlay.MediumImage = MediumImage.Rewind48;
        }

        /// <summary>
        /// The most restrictive state: fast forward, reverse, slow motion, play, looping, both jump
        /// buttons and go live are all disabled. The record button is not touched and keeps its
        /// constructor values.
        /// </summary>
        private static void SetupInvalid()
        {
            // Set up buttons.
            Invalid.ButtonFastForward.Enabled = false;
            Invalid.ButtonReverse.Enabled = false;
            Invalid.ButtonSlowMotion.Enabled = false;

            // Set up play control.
            Invalid.ButtonPlay.Tooltip = TLanguage.GetString(1249);
            Invalid.ButtonPlay.SmallImage = SmallImage.IconRewind32;
            Invalid.ButtonPlay.MediumImage = MediumImage.Rewind48;
            Invalid.ButtonPlay.Enabled = false;

            Invalid.ButtonLooping.Enabled = false;

            Invalid.ButtonJumpBack.Enabled = false;
            Invalid.ButtonJumpForward.Enabled = false;
            Invalid.ButtonGoLive.Enabled = false;
        }

        /// <summary>
        /// Live shows the record button and collapses go live. It disables slow motion, fast
        /// forward and jump forward, enables looping explicitly, and leaves play, reverse and jump
        /// back at their constructor values.
        /// </summary>
        private static void SetupLive()
        {
            Live.ButtonRecord.Visibility = Visibility.Visible;
            Live.ButtonGoLive.Visibility = Visibility.Collapsed;
            Live.ButtonSlowMotion.Enabled = false;
            Live.ButtonFastForward.Enabled = false;
            Live.ButtonJumpForward.Enabled = false;
            Live.ButtonLooping.Enabled = true;
        }

        /// <summary>
        /// Sets the same buttons as SetupLiveNoPlayback but enables play, reverse, jump back and
        /// looping. Both states disable fast forward, jump forward and slow motion, show record and
        /// hide go live.
        /// </summary>
        private static void SetupLiveNoCache()
        {
            LiveNoCache.ButtonPlay.Enabled = true;
            LiveNoCache.ButtonRecord.Visibility = Visibility.Visible;
            LiveNoCache.ButtonGoLive.Visibility = Visibility.Collapsed;
            LiveNoCache.ButtonFastForward.Enabled = false;
            LiveNoCache.ButtonJumpForward.Enabled = false;
            LiveNoCache.ButtonReverse.Enabled = true;
            LiveNoCache.ButtonJumpBack.Enabled = true;
            LiveNoCache.ButtonLooping.Enabled = true;
            LiveNoCache.ButtonSlowMotion.Enabled = false;
        }

        /// <summary>
        /// Every transport button set here is disabled, so making record visible is the only
        /// control this method switches on.
        /// </summary>
        private static void SetupLiveNoPlayback()
        {
            LiveNoPlayback.ButtonPlay.Enabled = false;
            LiveNoPlayback.ButtonRecord.Visibility = Visibility.Visible;
            LiveNoPlayback.ButtonGoLive.Visibility = Visibility.Collapsed;
            LiveNoPlayback.ButtonFastForward.Enabled = false;
            LiveNoPlayback.ButtonJumpForward.Enabled = false;
            LiveNoPlayback.ButtonReverse.Enabled = false;
            LiveNoPlayback.ButtonJumpBack.Enabled = false;
            LiveNoPlayback.ButtonLooping.Enabled = false;
            LiveNoPlayback.ButtonSlowMotion.Enabled = false;
        }

        /// <summary>
        /// All six paused states give reverse and fast forward the same small icons and tooltip ids
        /// 5310 and 3242. The reverse variants give play the play icons instead of the rewind
        /// icons, and the no-frame-by-frame variants also disable reverse and fast forward.
        /// </summary>
        private static void SetupPaused()
        {
            Paused.ButtonPlay.Tooltip = TLanguage.GetString(1249);
            Paused.ButtonPlay.SmallImage = SmallImage.IconRewind32;
            Paused.ButtonPlay.MediumImage = MediumImage.Rewind48;
            Paused.ButtonReverse.SmallImage = SmallImage.IconPreview32;
            Paused.ButtonReverse.Tooltip = TLanguage.GetString(5310);
            Paused.ButtonFastForward.SmallImage = SmallImage.IconNext32;
            Paused.ButtonFastForward.Tooltip = TLanguage.GetString(3242);
        }

        /// <summary>
        /// Only the play icons differ from SetupPaused, changing from rewind to play; the tooltip
        /// id 1249 is the same in both.
        /// </summary>
        private static void SetupPausedReverse()
        {
            PausedReverse.ButtonPlay.Tooltip = TLanguage.GetString(1249);
            PausedReverse.ButtonPlay.SmallImage = SmallImage.IconPlay32;
            PausedReverse.ButtonPlay.MediumImage = MediumImage.Play48;
            PausedReverse.ButtonReverse.SmallImage = SmallImage.IconPreview32;
            PausedReverse.ButtonReverse.Tooltip = TLanguage.GetString(5310);
            PausedReverse.ButtonFastForward.SmallImage = SmallImage.IconNext32;
            PausedReverse.ButtonFastForward.Tooltip = TLanguage.GetString(3242);
        }

        /// <summary>
        /// Same as SetupPaused plus two lines that disable reverse and fast forward; every other
        /// enabled flag keeps its constructor value.
        /// </summary>
        private static void SetupPausedNoFrameByFrame()
        {
            PausedNoFrameByFrame.ButtonPlay.Tooltip = TLanguage.GetString(1249);
            PausedNoFrameByFrame.ButtonPlay.SmallImage = SmallImage.IconRewind32;
            PausedNoFrameByFrame.ButtonPlay.MediumImage = MediumImage.Rewind48;
            PausedNoFrameByFrame.ButtonReverse.SmallImage = SmallImage.IconPreview32;
            PausedNoFrameByFrame.ButtonReverse.Tooltip = TLanguage.GetString(5310);
            PausedNoFrameByFrame.ButtonReverse.Enabled = false;
            PausedNoFrameByFrame.ButtonFastForward.SmallImage = SmallImage.IconNext32;
            PausedNoFrameByFrame.ButtonFastForward.Tooltip = TLanguage.GetString(3242);
            PausedNoFrameByFrame.ButtonFastForward.Enabled = false;
        }

        /// <summary>
        /// Same as SetupPausedReverse with reverse and fast forward disabled, matching how
        /// SetupPausedNoFrameByFrame extends SetupPaused.
        /// </summary>
        private static void SetupPausedReverseNoFrameByFrame()
        {
            PausedReverseNoFrameByFrame.ButtonPlay.Tooltip = TLanguage.GetString(1249);
            PausedReverseNoFrameByFrame.ButtonPlay.SmallImage = SmallImage.IconPlay32;
            PausedReverseNoFrameByFrame.ButtonPlay.MediumImage = MediumImage.Play48;
            PausedReverseNoFrameByFrame.ButtonReverse.SmallImage = SmallImage.IconPreview32;
            PausedReverseNoFrameByFrame.ButtonReverse.Tooltip = TLanguage.GetString(5310);
            PausedReverseNoFrameByFrame.ButtonReverse.Enabled = false;
            PausedReverseNoFrameByFrame.ButtonFastForward.SmallImage = SmallImage.IconNext32;
            PausedReverseNoFrameByFrame.ButtonFastForward.Tooltip = TLanguage.GetString(3242);
            PausedReverseNoFrameByFrame.ButtonFastForward.Enabled = false;
        }

        /// <summary>
        /// Same as SetupPaused with the slow-motion button marked checked.
        /// </summary>
        private static void SetupPausedInSlowMotion()
        {
            PausedInSlowMotion.ButtonPlay.Tooltip = TLanguage.GetString(1249);
            PausedInSlowMotion.ButtonPlay.SmallImage = SmallImage.IconRewind32;
            PausedInSlowMotion.ButtonPlay.MediumImage = MediumImage.Rewind48;
            // Checked is set only in the four slow-motion states that are running or paused; the
            // two max-speed slow-motion states leave it alone.
            PausedInSlowMotion.ButtonSlowMotion.Checked = true;
            PausedInSlowMotion.ButtonReverse.SmallImage = SmallImage.IconPreview32;
            PausedInSlowMotion.ButtonReverse.Tooltip = TLanguage.GetString(5310);
            PausedInSlowMotion.ButtonFastForward.SmallImage = SmallImage.IconNext32;
            PausedInSlowMotion.ButtonFastForward.Tooltip = TLanguage.GetString(3242);
        }

        /// <summary>
        /// Same as SetupPausedReverse with the slow-motion button marked checked.
        /// </summary>
        private static void SetupPausedReverseInSlowMotion()
        {
            PausedReverseInSlowMotion.ButtonPlay.Tooltip = TLanguage.GetString(1249);
            PausedReverseInSlowMotion.ButtonPlay.SmallImage = SmallImage.IconPlay32;
            PausedReverseInSlowMotion.ButtonPlay.MediumImage = MediumImage.Play48;
            PausedReverseInSlowMotion.ButtonSlowMotion.Checked = true;
            PausedReverseInSlowMotion.ButtonReverse.SmallImage = SmallImage.IconPreview32;
            PausedReverseInSlowMotion.ButtonReverse.Tooltip = TLanguage.GetString(5310);
            PausedReverseInSlowMotion.ButtonFastForward.SmallImage = SmallImage.IconNext32;
            PausedReverseInSlowMotion.ButtonFastForward.Tooltip = TLanguage.GetString(3242);
        }

        /// <summary>
        /// Nothing is changed, so Playing carries exactly what the ControlStates constructor sets
        /// for every button.
        /// </summary>
        private static void SetupPlaying()
        {
        }

        /// <summary>
        /// Marks only the slow-motion button checked; play keeps its constructor icons, unlike
        /// PausedInSlowMotion.
        /// </summary>
        private static void SetupPlayingInSlowMotion()
        {
            PlayingInSlowMotion.ButtonSlowMotion.Checked = true;
        }

        /// <summary>
        /// Reverse counterpart of SetupPlayingInSlowMotion, with the same single change.
        /// </summary>
        private static void SetupPlayingReverseInSlowMotion()
        {
            PlayingReverseInSlowMotion.ButtonSlowMotion.Checked = true;
        }

        /// <summary>
        /// Like SetupPlaying, this leaves the constructor values untouched, so Rewinding and
        /// Playing differ only in the name passed to ControlStates.
        /// </summary>
        private static void SetupRewinding()
        {
        }

        /// <summary>
        /// Differs from Rewinding only in the play button's tooltip and rewind icons; no enabled
        /// flag is changed.
        /// </summary>
        private static void SetupFastRewinding()
        {
            FastRewinding.ButtonPlay.Tooltip = TLanguage.GetString(1249);
            FastRewinding.ButtonPlay.SmallImage = SmallImage.IconRewind32;
            FastRewinding.ButtonPlay.MediumImage = MediumImage.Rewind48;
        }

        /// <summary>
        /// Same play button settings as FastRewinding, plus the slow-motion button disabled.
        /// </summary>
        private static void SetupRewindingSmoothNotSupported()
        {
            RewindingSmoothNotSupported.ButtonSlowMotion.Enabled = false;
            RewindingSmoothNotSupported.ButtonPlay.Tooltip = TLanguage.GetString(1249);
            RewindingSmoothNotSupported.ButtonPlay.SmallImage = SmallImage.IconRewind32;
            RewindingSmoothNotSupported.ButtonPlay.MediumImage = MediumImage.Rewind48;
        }

        /// <summary>
        /// Disables fast forward, slow motion, play, looping and jump forward; reverse and jump
        /// back keep their constructor values.
        /// </summary>
        private static void SetupWaitingForRecordedVideo()
        {
            WaitingForRecordedVideo.ButtonFastForward.Enabled = false;
            WaitingForRecordedVideo.ButtonSlowMotion.Enabled = false;

            // Setting button play for rewinding.
            WaitingForRecordedVideo.ButtonPlay.Tooltip = TLanguage.GetString(1249);
            WaitingForRecordedVideo.ButtonPlay.SmallImage = SmallImage.IconRewind32;
            WaitingForRecordedVideo.ButtonPlay.MediumImage = MediumImage.Rewind48;
            WaitingForRecordedVideo.ButtonPlay.Enabled = false;

            // Mandatory things to make it work.
            WaitingForRecordedVideo.ButtonLooping.Enabled = false;
            WaitingForRecordedVideo.ButtonJumpForward.Enabled = false;
        }

        /// <summary>
        /// Disables fast forward and reverse and gives play the rewind icons. Unlike Invalid, it
        /// leaves play's enabled flag at its constructor value.
        /// </summary>
        private static void SetupStopped()
        {
            Stopped.ButtonFastForward.Enabled = false;
            Stopped.ButtonReverse.Enabled = false;

            // Setting button play for rewinding.
            Stopped.ButtonPlay.Tooltip = TLanguage.GetString(1249);
            Stopped.ButtonPlay.SmallImage = SmallImage.IconRewind32;
            Stopped.ButtonPlay.MediumImage = MediumImage.Rewind48;
        }

        /// <summary>
        /// Sets the same play tooltip and icons as FastRewinding and changes nothing else.
        /// </summary>
        private static void SetupRewindingPauseNotSupported()
        {
            // Setting button play for rewinding.
            RewindingPauseNotSupported.ButtonPlay.Tooltip = TLanguage.GetString(1249);
            RewindingPauseNotSupported.ButtonPlay.SmallImage = SmallImage.IconRewind32;
            RewindingPauseNotSupported.ButtonPlay.MediumImage = MediumImage.Rewind48;
        }

        #endregion Methods
    }
}
