using System;
using System.Windows;

using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Sentinel.Resources;

namespace Lantedor.Synergis.Tiles
{
    /// <summary>
    /// Stores the state of a control
    /// </summary>
    [System.Reflection.ObfuscationAttribute(ApplyToMembers = true, Exclude = true)]
    public class ControlState : DependencyObject
    {
        /// <summary>
        /// Register the Checked property
        /// </summary>
        public static readonly DependencyProperty CheckedProperty = DependencyProperty.Register("Checked", typeof(bool), typeof(ControlState));

        /// <summary>
        /// Register the Enabled property
        /// </summary>
        public static readonly DependencyProperty EnabledProperty = DependencyProperty.Register("Enabled", typeof(bool), typeof(ControlState));

        /// <summary>
        /// Register the Maximum property
        /// </summary>
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(Double), typeof(ControlState));

        /// <summary>
        /// Register the MediumImage property
        /// </summary>
        public static readonly DependencyProperty MediumImageProperty = DependencyProperty.Register("MediumImage", typeof(MediumImage), typeof(ControlState));

        /// <summary>
        /// Register the Minimum property
        /// </summary>
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(Double), typeof(ControlState));

        /// <summary>
        /// Register the SmallImage property
        /// </summary>
        public static readonly DependencyProperty SmallImageProperty = DependencyProperty.Register("SmallImage", typeof(SmallImage), typeof(ControlState));

        /// <summary>
        /// Register the Tooltip property
        /// </summary>
        public static readonly DependencyProperty TooltipProperty = DependencyProperty.Register("Tooltip", typeof(string), typeof(ControlState));

        /// <summary>
        /// Register the Visibility property
        /// </summary>
        public static readonly DependencyProperty VisibilityProperty = DependencyProperty.Register("Visibility", typeof(Visibility), typeof(ControlState));

        #region Properties
        /// <summary>
        /// Is command checked
        /// </summary>
        public bool Checked
        {
            get { return (bool)GetValue(CheckedProperty); }
            set { SetValue(CheckedProperty, value); }
        }

        /// <summary>
        /// Is the command enabled
        /// </summary>
        public bool Enabled
        {
            get { return (bool)GetValue(EnabledProperty); }
            set { SetValue(EnabledProperty, value); }
        }

        /// <summary>
        /// Maximum value for speed controls
        /// </summary>
        public Double Maximum
        {
            get { return (Double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        /// <summary>
        /// Medium image
        /// </summary>
        public MediumImage MediumImage
        {
            get { return (MediumImage)GetValue(MediumImageProperty); }
            set { SetValue(MediumImageProperty, value); }
        }

        /// <summary>
        /// Minimum value for speed controls
        /// </summary>
        public Double Minimum
        {
            get { return (Double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        /// <summary>
        /// Small image
        /// </summary>
        public SmallImage SmallImage
        {
            get { return (SmallImage)GetValue(SmallImageProperty); }
            set { SetValue(SmallImageProperty, value); }
        }

        /// <summary>
        /// Command's tooltip text
        /// </summary>
        public string Tooltip
        {
            get { return (string)GetValue(TooltipProperty); }
            set { SetValue(TooltipProperty, value); }
        }

        /// <summary>
        /// Control visibility
        /// </summary>
        public Visibility Visibility
        {
            get { return (Visibility)GetValue(VisibilityProperty); }
            set { SetValue(VisibilityProperty, value); }
        }

        /// <summary>
        /// Control name
        /// </summary>
        private string Name { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Initialize a new instance of the <see cref="ControlState"/> class with default values
        /// </summary>
        public ControlState()
        {
            // These defaults mirror the named constructor; change both lists together.
            Name = "";
            Visibility = Visibility.Visible;
            Checked = false;
            Tooltip = "";
            SmallImage = SmallImage.NoImage;
            MediumImage = MediumImage.NoImage;
            Maximum = 0;
            Minimum = 0;
            // Enabled is the one default that differs from the registered default of false, so a
            // fresh state starts enabled.
            Enabled = true;
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="ControlState"/> class with the specified name
        /// </summary>
        public ControlState(string name)
        {
            // The name is stored as given, including null.
            Name = name;
            Visibility = Visibility.Visible;
            Checked = false;
            Tooltip = "";
            SmallImage = SmallImage.NoImage;
            MediumImage = MediumImage.NoImage;
            Maximum = 0;
            Minimum = 0;
            Enabled = true;
        }
        #endregion
    }

    /// <summary>
    /// Represents a control state collection
    /// </summary>
    [System.Reflection.ObfuscationAttribute(ApplyToMembers = true, Exclude = true)]
    public class ControlStates
    {
        /// <summary>
        /// Identifies the playback control buttons
        /// </summary>
        private enum ePlaybackControl
        {
            /// <summary>
            /// The member names become the ControlState names through ToString(), so renaming a
            /// member renames that button's state.
            /// </summary>
            ButtonPlay,
            ButtonFastForward,
            ButtonReverse,
            ButtonSlowMotion,
            ButtonLooping,
            ButtonJumpBack,
            ButtonJumpForward,
            ButtonGoLive,
            ButtonRecord
        }

        /// <summary>
        /// Fast forward button
        /// </summary>
        public ControlState ButtonFastForward { get; private set; }

        /// <summary>
        /// Go Live button
        /// </summary>
        public ControlState ButtonGoLive { get; private set; }

        /// <summary>
        /// Jump Back button
        /// </summary>
        public ControlState ButtonJumpBack { get; private set; }

        /// <summary>
        /// Jump Forward button
        /// </summary>
        public ControlState ButtonJumpForward { get; private set; }

        /// <summary>
        /// Loop button
        /// </summary>
        public ControlState ButtonLooping { get; private set; }

        /// <summary>
        /// Play button
        /// </summary>
        public ControlState ButtonPlay { get; private set; }

        /// <summary>
        /// Record button
        /// </summary>
        public ControlState ButtonRecord { get; private set; }

        /// <summary>
        /// Reverse button
        /// </summary>
        public ControlState ButtonReverse { get; private set; }

        /// <summary>
        /// Slow motion button
        /// </summary>
        public ControlState ButtonSlowMotion { get; private set; }

        /// <summary>
        /// Control states name
        /// </summary>
        private string Name { get; set; }


        /// <summary>
        /// Initialize a new instance of the <see cref="ControlStates"/> class with the specified name
        /// </summary>
        public ControlStates(string name)
        {
            Name = name;

            // Each button gets its own ControlState instance, so changing one does not affect the
            // others.
            ButtonPlay = new ControlState(ePlaybackControl.ButtonPlay.ToString());
            ButtonFastForward = new ControlState(ePlaybackControl.ButtonFastForward.ToString());
            ButtonReverse = new ControlState(ePlaybackControl.ButtonReverse.ToString());
            ButtonSlowMotion = new ControlState(ePlaybackControl.ButtonSlowMotion.ToString());
            ButtonLooping = new ControlState(ePlaybackControl.ButtonLooping.ToString());
            ButtonJumpBack = new ControlState(ePlaybackControl.ButtonJumpBack.ToString());
            ButtonJumpForward = new ControlState(ePlaybackControl.ButtonJumpForward.ToString());
            ButtonGoLive = new ControlState(ePlaybackControl.ButtonGoLive.ToString());
            ButtonRecord = new ControlState(ePlaybackControl.ButtonRecord.ToString());
            // Runs after every button exists, because it dereferences all of them except the
            // record button.
            Initialize();
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="ControlStates"/> class
        /// </summary>
        public ControlStates()
        {
            Name = "";

            ButtonPlay = new ControlState(ePlaybackControl.ButtonPlay.ToString());
            ButtonFastForward = new ControlState(ePlaybackControl.ButtonFastForward.ToString());
            ButtonReverse = new ControlState(ePlaybackControl.ButtonReverse.ToString());
            ButtonSlowMotion = new ControlState(ePlaybackControl.ButtonSlowMotion.ToString());
            ButtonLooping = new ControlState(ePlaybackControl.ButtonLooping.ToString());
            ButtonJumpBack = new ControlState(ePlaybackControl.ButtonJumpBack.ToString());
            ButtonJumpForward = new ControlState(ePlaybackControl.ButtonJumpForward.ToString());
            ButtonGoLive = new ControlState(ePlaybackControl.ButtonGoLive.ToString());
            ButtonRecord = new ControlState(ePlaybackControl.ButtonRecord.ToString());
            Initialize();
        }

        /// <summary>
        /// Initialize only overwrites Visibility, SmallImage and Tooltip, plus the Play medium
        /// image and Looping's Enabled. Calling it again does not reset Checked, Minimum, Maximum
        /// or the other buttons' Enabled.
        /// </summary>
        public void Initialize()
        {
            //GoLive
            ButtonGoLive.Visibility = Visibility.Visible;
            ButtonGoLive.SmallImage = SmallImage.Video_General_GoLive_iDark;
            // The tooltip is fetched once and kept as a plain string, so the text does not change
            // afterwards unless Initialize runs again.
            ButtonGoLive.Tooltip = TLanguage.GetString(3915);

            //Record
            ButtonRecord.Visibility = Visibility.Collapsed;

            //Reverse
            ButtonReverse.Visibility = Visibility.Visible;
            ButtonReverse.SmallImage = SmallImage.Review_Reverse_iDark;
            ButtonReverse.Tooltip = TLanguage.GetString(1251);

            //Play
            ButtonPlay.Visibility = Visibility.Visible;
            ButtonPlay.SmallImage = SmallImage.Review_ForwardPlay_iLight;
            // Play is the only button given a MediumImage; the others keep NoImage.
            ButtonPlay.MediumImage = MediumImage.Pause_m_iLight;
            ButtonPlay.Tooltip = TLanguage.GetString(1250);

            //FastForward
            ButtonFastForward.Visibility = Visibility.Visible;
            ButtonFastForward.SmallImage = SmallImage.Review_FastForward_iDark;
            ButtonFastForward.Tooltip = TLanguage.GetString(1248);

            //SlowMotion
            ButtonSlowMotion.Visibility = Visibility.Visible;
            ButtonSlowMotion.SmallImage = SmallImage.Video_Playback_SlowMotionAlt_iDark;
            ButtonSlowMotion.Tooltip = TLanguage.GetString(3310);

            //Looping
            ButtonLooping.Visibility = Visibility.Visible;
            ButtonLooping.SmallImage = SmallImage.Review_LoopPlayback_iDark;
            ButtonLooping.Tooltip = TLanguage.GetString(3309);
            // Already true from the constructor. It only has an effect when Initialize is called
            // again after Looping was disabled.
            ButtonLooping.Enabled = true;

            //Jump Back
            ButtonJumpBack.Visibility = Visibility.Visible;
            ButtonJumpBack.SmallImage = SmallImage.Navigation_Previous_iDark;
            ButtonJumpBack.Tooltip = TLanguage.GetString(7834);

            //Jump Forward
            ButtonJumpForward.Visibility = Visibility.Visible;
            ButtonJumpForward.SmallImage = SmallImage.Navigation_Next_iDark;
            ButtonJumpForward.Tooltip = TLanguage.GetString(7833);
        }


    }
}
