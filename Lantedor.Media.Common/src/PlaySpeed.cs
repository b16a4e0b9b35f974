namespace Lantedor.Media.Common {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Runtime.Serialization;

    /// <summary>
    /// Used to abstract low level details for the player playspeed.
    /// </summary>
    [DataContract]
    public class PlaySpeed : IEquatable<PlaySpeed>, IComparable<PlaySpeed> {
        #region Constants

        /// <summary>
        /// If the <see cref="PlaySpeed.Value" /> is less than 1, all frames are read and we skip frames during decoding.
        /// </summary>
        public const double MinSegmentPlaySpeed = 1d;

        /// <summary>
        /// Collection of all possible playspeed values.
        /// </summary>
        public static readonly ReadOnlyCollection<PlaySpeed> AllSpeeds;

        internal static readonly ReadOnlyCollection<PlaySpeed> SlowMotionForwardSpeeds;

        internal static readonly ReadOnlyCollection<PlaySpeed> ForwardSpeeds;

        internal static readonly ReadOnlyCollection<PlaySpeed> SlowMotionReverseSpeeds;

        internal static readonly ReadOnlyCollection<PlaySpeed> ReverseSpeeds;

        internal static readonly ReadOnlyCollection<PlaySpeed> Speeds;

        /// <summary>
        /// If the <see cref="PlaySpeed.Value" /> is less than or equal to this value, only key frames are read.
        /// </summary>
        public static int SwitchToKeyFrameSpeed;

        /// <summary>
        /// If the <see cref="PlaySpeed.Value" /> is less than or equal to the <see cref="SwitchToKeyFrameSpeed"/>, only key frames are shown at <see cref="PlaySpeed.KeyFrameInterval"/> rate.
        /// </summary>
        public static int KeyFrameOnlyTargetFrameRate;

        internal static readonly ReadOnlyCollection<PlaySpeed> SlowMotionSpeeds;
        #endregion Constants

        /// <summary>
        /// Gets the lowest speed which is considered the common starting reverse speed.
        /// </summary>
        public static readonly PlaySpeed CommonReverseKeyFrameOnlyStartSpeed;

        /// <summary>
        /// Gets the playspeed of x1.
        /// </summary>
        public static readonly PlaySpeed Normal;

        /// <summary>
        /// Gets the playspeed of x0.125.
        /// </summary>
        public static readonly PlaySpeed SlowMotionDefault;

        /// <summary>
        /// Gets the playspeed of x-1.
        /// </summary>
        public static readonly PlaySpeed ReverseDefault;

        /// <summary>
        /// Gets the playspeed of x-0.125.
        /// </summary>
        public static readonly PlaySpeed ReverseSlowMotionDefault;

        /// <summary>
        /// Gets the live playspeed.
        /// </summary>
        public static readonly PlaySpeed Live;

        /// <summary>
        /// Gets the PlaySpeed value.
        /// </summary>
        [DataMember]
        public readonly double NominalSpeedValue;

        /// <summary>
        /// Gets the real playspeed used by Media.
        /// </summary>
        [DataMember]
        public readonly double RealSpeedValue;

        /// <summary>
        /// Store if we want to play back the KeyFrameOnly or not.
        /// Store this field to keep track if the PlaySpeed is in ReversePlayback or not.
        /// </summary>
        [DataMember]
        public readonly bool IsKeyFrameOnly;

        /// <summary>
        /// Order matters. The configuration must be read before any PlaySpeed is built, because the
        /// one-argument constructor derives IsKeyFrameOnly from SwitchToKeyFrameSpeed. If it were
        /// read later, the threshold would still be 0 and every speed would be key-frame only.
        /// </summary>
        static PlaySpeed() {
            SwitchToKeyFrameSpeed = PlaySpeedConfiguration.Default.SwitchToKeyFrameSpeed;
            KeyFrameOnlyTargetFrameRate = PlaySpeedConfiguration.Default.KeyFrameOnlyTargetFrameRate;

            // This list must stay sorted ascending with no duplicates: NearestValidPlaySpeed
            // binary-searches it and GetPlaySpeed uses Single. 1.0/3 is stored rounded as 0.333.
            AllSpeeds = Array.AsReadOnly(new[] {
                new PlaySpeed(-100), new PlaySpeed(-40), new PlaySpeed(-20),
                new PlaySpeed(-10), new PlaySpeed(-8), new PlaySpeed(-6), new PlaySpeed(-4),
                new PlaySpeed(-2), new PlaySpeed(-1), new PlaySpeed(-0.5), new PlaySpeed(-1.0/3),
                new PlaySpeed(-0.25), new PlaySpeed(-0.125),
                new PlaySpeed(0.125), new PlaySpeed(0.25), new PlaySpeed(1.0/3), new PlaySpeed(0.5), new PlaySpeed(1.0),
                new PlaySpeed(2), new PlaySpeed(4), new PlaySpeed(6),
                new PlaySpeed(8), new PlaySpeed(10), new PlaySpeed(20), new PlaySpeed(40), new PlaySpeed(100)
            });

            // These are built before the subsets below because the subset filters read Normal and
            // ReverseDefault. Each value must occur exactly once in AllSpeeds, or Single throws.
            Normal = GetPlaySpeed(1);
            CommonReverseKeyFrameOnlyStartSpeed = GetPlaySpeed(-10);
            SlowMotionDefault = GetPlaySpeed(0.125);
            ReverseDefault = GetPlaySpeed(-1);
            ReverseSlowMotionDefault = GetPlaySpeed(-0.125);
            Live = new LivePlaySpeed();

            SlowMotionForwardSpeeds = GenerateSpeeds(value => 0 < value.NominalSpeedValue && value.NominalSpeedValue < Normal.NominalSpeedValue);
            ForwardSpeeds = GenerateSpeeds(value => value.NominalSpeedValue >= Normal.NominalSpeedValue);
            SlowMotionReverseSpeeds = GenerateSpeeds(value => ReverseDefault.NominalSpeedValue < value.NominalSpeedValue && value.NominalSpeedValue < 0);
            ReverseSpeeds = GenerateSpeeds(value => value.NominalSpeedValue <= ReverseDefault.NominalSpeedValue);
            // Speeds holds magnitudes of 1 and above (-100..-1, 1..100) and SlowMotionSpeeds holds
            // those below 1 (-0.5..-0.125, 0.125..0.5). Both stay ascending because each half is
            // ascending and the reverse half comes first. Next/PreviousPlaySpeed rely on that
            // order.
            Speeds = Array.AsReadOnly(ReverseSpeeds.Concat(ForwardSpeeds).ToArray());
            SlowMotionSpeeds = Array.AsReadOnly(SlowMotionReverseSpeeds.Concat(SlowMotionForwardSpeeds).ToArray());
        }

        /// <summary>
        /// Get the positive value of <see cref="RealSpeedValue"/>.
        /// </summary>
        public double AbsoluteRealSpeed => Math.Abs(RealSpeedValue);

        /// <summary>
        /// Get the positive value of <see cref="NominalSpeedValue"/>.
        /// </summary>
        public double AbsoluteNominalSpeed => Math.Abs(NominalSpeedValue);

        /// <summary>
        /// Return if playback is forward i.e. not reverse.
        /// </summary>
        public bool IsForward => NominalSpeedValue > 0;

        /// <summary>
        /// Return if playback is reverse i.e. not forward.
        /// </summary>
        public bool IsReverse => !IsForward;

        /// <summary>
        /// Return if playback is all frames i.e. not key frame only.
        /// </summary>
        public bool IsAllFrame => !IsKeyFrameOnly;

        /// <summary>
        /// Return of we want to play back backward in all frames mode.
        /// </summary>
        public bool IsSmoothReverse => IsAllFrame && IsReverse;

        /// <summary>
        /// Return of we want to play back forward in all frames mode.
        /// </summary>
        public bool IsSmoothForward => IsAllFrame && IsForward;

        /// <summary>
        /// Return whether or not the speed is 1x.
        /// </summary>
        public bool IsNormalSpeed => AbsoluteRealSpeed == Normal.NominalSpeedValue;

        /// <summary>
        /// True if playspeed is live.
        /// </summary>
        public virtual bool IsLive => false;

        /// <summary>
        /// Gets a value indicating whether this instance is slow motion.
        /// </summary>
        public bool IsSlowMotion => AbsoluteNominalSpeed < 1;

        /// <summary>
        /// Gets the next playspeed in current direction.
        /// </summary>
        public virtual PlaySpeed NextPlaySpeed {
            get {
                // "Next" means the next numerically greater value, so in reverse it moves toward
                // slower speeds: -10 goes to -8. Stepping from -1 would reach 1, and from -0.125
                // would reach 0.125; these direction changes are refused. At the top (100) nothing
                // is greater. In all these cases a new speed with the same nominal value is
                // returned, with its real speed and key-frame flag rebuilt from defaults.
                var nextPlaySpeed = (IsSlowMotion ? SlowMotionSpeeds : Speeds).FirstOrDefault(t => t.NominalSpeedValue > NominalSpeedValue) ?? new PlaySpeed(NominalSpeedValue);
                if (IsDirectionChange(nextPlaySpeed)) {
                    return new PlaySpeed(NominalSpeedValue);
                } else {
                    return nextPlaySpeed;
                }
            }
        }

        /// <summary>
        /// Gets key frame interval for the given playspeed.
        /// </summary>
        public double KeyFrameInterval => AbsoluteNominalSpeed / KeyFrameOnlyTargetFrameRate;

        /// <summary>
        /// Gets the previous playspeed in current direction.
        /// </summary>
        public virtual PlaySpeed PreviousPlaySpeed {
            get {
                // Mirror of NextPlaySpeed, taking the next numerically lower value: 8 goes to 6
                // and -8 goes to -10. Direction changes and the bottom end (-100) keep the current
                // nominal value.
                var previousPlaySpeed = (IsSlowMotion ? SlowMotionSpeeds : Speeds).Reverse().FirstOrDefault(x => x.NominalSpeedValue < NominalSpeedValue) ?? new PlaySpeed(NominalSpeedValue);
                if (IsDirectionChange(previousPlaySpeed)) {
                    return new PlaySpeed(NominalSpeedValue);
                } else {
                    return previousPlaySpeed;
                }
            }
        }

        /// <summary>
        /// True if the PlaySpeed value is equals to Normal.Value.
        /// </summary>
        public bool IsAudioSpeed => (int)NominalSpeedValue == (int)Normal.NominalSpeedValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="PlaySpeed"/> class.
        /// </summary>
        /// <param name="playSpeed">Nominal play speed. Used for animations.</param>
        /// <param name="realPlaySpeed">Real play speed. Used in Archive.</param>
        /// <param name="isKeyFrameOnly">Keyframe playback only?</param>
        /// <exception cref="System.ArgumentException"></exception>
        public PlaySpeed(double playSpeed, double realPlaySpeed, bool isKeyFrameOnly) {
            // Values are rounded to three decimals before validation. So 0.0004 rounds to 0 and is
            // rejected, and lookups compare rounded values (1.0/3 becomes 0.333).
            NominalSpeedValue = Math.Round(playSpeed, 3);
            RealSpeedValue = Math.Round(realPlaySpeed, 3);

            // Zero is never accepted, so IsForward being false always means a negative speed.
            if (AbsoluteNominalSpeed < 0.001) {
                var msg = $"Speed lower than 0.001 are not an acceptable playspeed ({playSpeed})";
                throw new ArgumentException(msg, nameof(playSpeed));
            }

            if (AbsoluteRealSpeed < 0.001) {
                var msg = $"Speed lower than 0.001 are not an acceptable playspeed ({realPlaySpeed})";
                throw new ArgumentException(msg, nameof(realPlaySpeed));
            }

            IsKeyFrameOnly = isKeyFrameOnly;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlaySpeed"/> class.
        /// </summary>
        /// <param name="value">play speed value.</param>
        /// <param name="realPlaySpeed">real play speed.</param>
        /// <exception cref="System.ArgumentException"></exception>
        public PlaySpeed(double value, double realPlaySpeed)
            : this(value, realPlaySpeed, GetDefaultIsKeyFrameOnlyValue(value)) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlaySpeed"/> class. Keyframe only playback will be defined by <see cref="PlaySpeed.SwitchToKeyFrameSpeed"/>
        /// </summary>
        /// <param name="playSpeed">play speed value.</param>
        public PlaySpeed(double playSpeed)
            : this(playSpeed, playSpeed) {
        }

        /// <summary>
        /// Compares two playspeed values for equality.
        /// </summary>
        /// <param name="self">The self.</param>
        /// <param name="other">The other.</param>
        /// <returns>True if both are the same and if both are <see cref="LivePlaySpeed.IsLive"/> are true.</returns>
        public static bool operator ==(PlaySpeed self, PlaySpeed other) {
            if (ReferenceEquals(self, other)) {
                return true;
            }

            if (ReferenceEquals(self, null)) {
                return false;
            }

            if (ReferenceEquals(other, null)) {
                return false;
            }

            // Equality uses the nominal value, the key-frame flag and IsLive. RealSpeedValue is
            // ignored, so speeds that differ only in real speed are equal. GetHashCode hashes the
            // nominal value alone, which stays consistent with this.
            return other.NominalSpeedValue == self.NominalSpeedValue && other.IsKeyFrameOnly == self.IsKeyFrameOnly && other.IsLive == self.IsLive;
        }

        /// <summary>
        /// Compares two playspeed values for inequality.
        /// </summary>
        public static bool operator !=(PlaySpeed self, PlaySpeed other) {
            return !(self == other);
        }

        /// <summary>
        /// Checks if the real speed and the mode are the same.
        /// </summary>
        /// <param name="other"></param>
        public bool IsRealSpeedEquals(PlaySpeed other) {
            if (ReferenceEquals(this, other)) {
                return true;
            }

            if (ReferenceEquals(this, null)) {
                return false;
            }

            if (ReferenceEquals(other, null)) {
                return false;
            }

            // Counterpart of == for the real speed; the nominal value and IsLive are ignored here.
            return other.RealSpeedValue == RealSpeedValue && other.IsKeyFrameOnly == IsKeyFrameOnly;
        }

        /// <summary>
        /// Determines whether the specified <see cref="PlaySpeed"/> is equal to this instance.
        /// </summary>
        /// <param name="other">The other.</param>
        public bool Equals(PlaySpeed other) {
            return this == other;
        }

        /// <summary>
        /// Determines whether the specified <see cref="object"/> is equal to this instance.
        /// </summary>
        /// <param name="other">The other.</param>
        public override bool Equals(object? other) {
            return Equals(other as PlaySpeed);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        public override int GetHashCode() {
            return NominalSpeedValue.GetHashCode();
        }

        /// <summary>
        /// Determines whether the specified <see cref="PlaySpeed"/> change direction between the two <see cref="PlaySpeed"/> values.
        /// </summary>
        /// <param name="other">The other.</param>
        public bool IsDirectionChange(PlaySpeed other) {
            return other.IsForward != IsForward;
        }

        /// <summary>
        /// Determines whether this <see cref="PlaySpeed"/> is faster than other.
        /// </summary>
        /// <param name="other">The other.</param>
        public bool IsFasterThan(PlaySpeed other) {
            return AbsoluteNominalSpeed > other.AbsoluteNominalSpeed;
        }

        /// <summary>
        /// Determines whether this instance is switching to keyframe only or to all frames.
        /// </summary>
        /// <param name="other">The other.</param>
        public bool IsSwitchingMode(PlaySpeed other) {
            return IsKeyFrameOnly != other.IsKeyFrameOnly;
        }

        /// <summary>
        /// Determines whether this instance is switching to all frames.
        /// </summary>
        /// <param name="other">The other.</param>
        public bool IsSwitchingToAllFrame(PlaySpeed other) {
            return IsKeyFrameOnly && !other.IsKeyFrameOnly;
        }

        /// <summary>
        /// Determines whether this instance is switching to keyframe only.
        /// </summary>
        /// <param name="other">The other.</param>
        public bool IsSwitchingToKeyFrameOnly(PlaySpeed other) {
            return !IsKeyFrameOnly && other.IsKeyFrameOnly;
        }

        /// <summary>
        /// Turns off smooth reverse playback.
        /// </summary>
        public PlaySpeed DisableSmoothReverse() {
            if (IsSmoothReverse) {
                // Keeps both speed values and only forces key-frame-only. Forward speeds and
                // speeds that are already key-frame only are returned as they are.
                return new PlaySpeed(NominalSpeedValue, RealSpeedValue, true);
            } else {
                return this;
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString() {
            // Shows the real speed, not the nominal one.
            return string.Format("{0:F2}x{1}{2}", RealSpeedValue, IsLive ? " (live)" : IsSlowMotion ? " (slow motion)" : string.Empty, IsKeyFrameOnly ? " (kfo)" : string.Empty);
        }

        /// <summary>
        /// Returns the playspeed in the forward direction.
        /// </summary>
        public PlaySpeed ToForwardSpeed() {
            if (IsForward == false) {
                return GetInverseSpeed();
            } else {
                return this;
            }
        }

        /// <summary>
        /// Returns the playspeed in the reverse direction.
        /// </summary>
        public PlaySpeed ToReverseSpeed() {
            if (IsReverse == false) {
                return GetInverseSpeed();
            } else {
                return this;
            }
        }

        private PlaySpeed GetInverseSpeed() {
            // Both values are negated, and the key-frame flag is carried over rather than
            // recomputed.
            return new PlaySpeed(-NominalSpeedValue, -RealSpeedValue, IsKeyFrameOnly);
        }

        /// <summary>
        /// Determines whether the current instance is the same forward/reverse, keyframeonly, slow motion or not.
        /// </summary>
        /// <param name="other">The other.</param>
        public bool IsSamePlaybackMode(PlaySpeed other) {
            return !IsDirectionChange(other) && IsKeyFrameOnly == other.IsKeyFrameOnly && IsSlowMotion == other.IsSlowMotion;
        }

        /// <summary>
        /// Returns the nearest valid <see cref="PlaySpeed"/> tick for a given speed value.
        /// </summary>
        /// <param name="requestedPlaySpeed">The requested play speed.</param>
        public static PlaySpeed NearestValidPlaySpeed(double requestedPlaySpeed) {
            // An exact match wins first; otherwise the nearest step is chosen. Requests beyond the
            // ends clamp: 150 gives 100 and -500 gives -100.
            var exactMatch = AllSpeeds.FirstOrDefault(p => p.NominalSpeedValue == requestedPlaySpeed);
            if (exactMatch != null) {
                return exactMatch;
            }

            var index = Array.BinarySearch(AllSpeeds.Select(p => p.NominalSpeedValue).ToArray(), requestedPlaySpeed);
            if (index >= 0) {
                return AllSpeeds[index];
            }

            // ~index is the position of the first larger step, so the answer lies between index -
            // 1 and index.
            index = ~index;

            if (index == 0) {
                return AllSpeeds.First();
            }

            if (index >= AllSpeeds.Count) {
                return AllSpeeds.Last();
            }

            var lowerSpeed = AllSpeeds[index - 1];
            var upperSpeed = AllSpeeds[index];

            var delta = Math.Abs(requestedPlaySpeed - lowerSpeed.NominalSpeedValue);
            // Ties go to the larger step: 3 gives 4, -3 gives -2, and 0 gives 0.125.
            if (Math.Abs(requestedPlaySpeed - upperSpeed.NominalSpeedValue) <= delta) {
                return upperSpeed;
            }

            return lowerSpeed;
        }

        /// <summary>
        /// Compares the current object with another object of the same type.
        /// </summary>
        /// <returns>
        /// A value that indicates the relative order of the objects being compared. The return value has the following meanings:Value Meaning Less than zero This object is less than the <paramref name="other"/> parameter.Zero This object is equal to <paramref name="other"/>. Greater than zero This object is greater than <paramref name="other"/>.
        /// </returns>
        public int CompareTo(PlaySpeed other) {
            // Orders by nominal value only. Two speeds that differ only in key-frame mode compare
            // as 0, even though == reports them as unequal.
            if (NominalSpeedValue < other.NominalSpeedValue) {
                return -1;
            }

            if (NominalSpeedValue > other.NominalSpeedValue) {
                return 1;
            }

            return 0;
        }

        private static ReadOnlyCollection<PlaySpeed> GenerateSpeeds(Func<PlaySpeed, bool> predicate) {
            return Array.AsReadOnly(
                    AllSpeeds.Where(playSpeed => predicate(playSpeed))
                    .OrderBy(playSpeed => playSpeed.NominalSpeedValue)
                    .ToArray());
        }

        private static PlaySpeed GetPlaySpeed(double value) {
            // Exact comparison. The values passed here are exactly representable and survive the
            // three-decimal rounding; a value like 1.0/3 would not match.
            return AllSpeeds.Single(playSpeed => playSpeed.NominalSpeedValue == value);
        }

        private static bool GetDefaultIsKeyFrameOnlyValue(double value) {
            // A speed whose magnitude reaches or exceeds the threshold is key-frame only. The sign
            // does not matter, so -20 and 20 behave alike.
            return Math.Abs(value) >= SwitchToKeyFrameSpeed;
        }
    }
}
