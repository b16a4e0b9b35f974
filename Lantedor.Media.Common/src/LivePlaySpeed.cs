using System.Runtime.Serialization;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// Special <see cref="PlaySpeed"/> implementation for the live play speed.
    /// </summary>
    [DataContract]
    public class LivePlaySpeed : PlaySpeed
    {
        /// <inheritdoc />
        public override bool IsLive
        {
            get
            {
                // Always live; the base speed of 1.0 is only its rate.
                return true;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LivePlaySpeed"/> class.
        /// </summary>
        internal LivePlaySpeed()
         : base(1.0)
        {
        }

        /// <inheritdoc />
        public override PlaySpeed NextPlaySpeed
        {
            get
            {
                // Stepping faster from live stays at live, since no forward speed beyond live
                // exists.
                return PlaySpeed.Live;
            }
        }

        /// <inheritdoc />
        public override PlaySpeed PreviousPlaySpeed
        {
            get
            {
                // Stepping slower from live drops into the default reverse speed.
                return PlaySpeed.ReverseDefault;
            }
        }
    }
}
