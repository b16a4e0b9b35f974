#region

using System;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.StatusBits;

#endregion

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Eeprom
{
    /// <summary>
    ///     This is a helper class that defines the allowed ranges of A/D values for a
    ///     given contact type.
    /// </summary>
    /// <remarks>
    ///     The ranges are defined as follow (for ADLimits_V100_AlarmInput_NO_2State):
    ///     ||+-----------------|                  |---------------------------+    |
    ///     ||                  |                  |                           |    |
    ///     ||-------------------------------------+       +-------------       |    |
    ///     ||
    ///     ||               LRUL=   192          HRLL=      193
    ///     ||                       LRLL= 0                  HRUL=    255
    /// </remarks>
    internal class AtoDLimit
    {
        /// <summary>
        /// Each value is an A/D reading on a 0..255 scale. "HR" names the open circuit band and
        /// "LR" the normal band, per the property comments.
        /// </summary>
        private readonly ushort m_HRUL;
        private readonly ushort m_HRLL;
        private readonly ushort m_LRUL;
        private readonly ushort m_LRLL;

        /// <summary>
        ///     Default values for a default V100 alarm input with Normally Open 2-State configuration
        ///     <list type="bullet">
        ///         <item>HRUL = Upper Limit of Open Circuit Range</item>
        ///         <item>HRLL = Lower Limit of Open Circuit Range</item>
        ///         <item>LRUL = Upper Limit of Normal Operation Range</item>
        ///         <item>LRLL = Lower Limit of Normal Operation Range</item>
        ///     </list>
        /// </summary>
        private static readonly AtoDLimit ADLimits_V100_AlarmInput_NO_2State = new AtoDLimit(255, 193, 192, 0);

        /// <summary>
        ///     Default V100 AtoD limit values.
        /// </summary>
        private static readonly AtoDLimit ADLimits_V100_DoorSwitch_NC_2State = new AtoDLimit(196, 0, 255, 197);

        /// <summary>
        ///     Default V100 AtoD limit values.
        /// </summary>
        private static readonly AtoDLimit ADLimits_V100_RexSwitch_NO_2State = new AtoDLimit(255, 197, 196, 0);

        /// <summary>
        ///     Default V200 AtoD limit values.
        /// </summary>
        private static readonly AtoDLimit ADLimits_V200_AlarmInput_NO_2State = ADLimits_V100_AlarmInput_NO_2State;

        /// <summary>
        ///     Default V200 AtoD limit values.
        /// </summary>
        private static readonly AtoDLimit ADLimits_V200_InputPoint_NO_2State = new AtoDLimit(255, 129, 128, 0);

        /// <summary>
        ///     Default V300 AtoD limit values.
        /// </summary>
        private static readonly AtoDLimit ADLimits_V300_AlarmInput_NO_2State = ADLimits_V100_AlarmInput_NO_2State;

        /// <summary>
        ///     Default V300 AtoD limit values.
        /// </summary>
        private static readonly AtoDLimit ADLimits_V300_InputPoint_NO_2State = new AtoDLimit(255, 144, 143, 0);

        /// <summary>
        ///     Default V1000 AtoD limit values.
        /// </summary>
        private static readonly AtoDLimit ADLimits_V1000_AlarmInput_NO_2State = new AtoDLimit(255, 128, 127, 0);

        /// <summary>
        ///     Default V1000 AtoD limit values.
        /// </summary>
        private static readonly AtoDLimit ADLimits_V1000_InputPoint_NO_2State = ADLimits_V200_InputPoint_NO_2State;
        /// <summary>
        /// V2000 and Edge reuse the V100 limits for every input kind.
        /// </summary>
        private static readonly AtoDLimit ADLimits_V2000_AlarmInput_NO_2State = ADLimits_V100_AlarmInput_NO_2State;
        private static readonly AtoDLimit ADLimits_V2000_DoorSwitch_NC_2State = ADLimits_V100_DoorSwitch_NC_2State;
        private static readonly AtoDLimit ADLimits_V2000_RexSwitch_NO_2State = ADLimits_V100_RexSwitch_NO_2State;
        private static readonly AtoDLimit ADLimits_Edge_AlarmInput_NO_2State = ADLimits_V100_AlarmInput_NO_2State;
        private static readonly AtoDLimit ADLimits_Edge_DoorSwitch_NC_2State = ADLimits_V100_DoorSwitch_NC_2State;
        private static readonly AtoDLimit ADLimits_Edge_RexSwitch_NO_2State = ADLimits_V100_RexSwitch_NO_2State;

        /// <summary>
        ///     Default constructor
        /// </summary>
        /// <param name="hrul">
        ///     Open Circuit UPPER limit.
        /// </param>
        /// <param name="hrll">
        ///     Open Circuit LOWER limit.
        /// </param>
        /// <param name="lrul">
        ///     Normal Operation UPPER limit.
        /// </param>
        /// <param name="lrll">
        ///     Normal Operation LOWER limit.
        /// </param>
        public AtoDLimit(ushort hrul, ushort hrll, ushort lrul, ushort lrll)
        {
            m_HRUL = hrul;
            m_HRLL = hrll;
            m_LRUL = lrul;
            m_LRLL = lrll;
        }

        #region Properties

        /// <summary>
        ///     Upper limit of the rage for open circuit
        /// </summary>
        /// <example>
        ///     255 for V100, V200, V300 and V1000 scanned inputs Normally Open, 2-state
        /// </example>
        /// <example>
        ///     196 for V100 door monitor Normally Closed, 2-state contact
        /// </example>
        public ushort HRUL => m_HRUL;

        /// <summary>
        ///     Lower limit of the rage for open circuit
        /// </summary>
        /// <example>
        ///     193 for V100 alarm inputs Normally Open, 2-state
        /// </example>
        /// <example>
        ///     0 for V100 door monitor Normally Closed, 2-state contact
        /// </example>
        public ushort HRLL => m_HRLL;

        /// <summary>
        ///     Upper limit of A/D values for a close circuit (Normal Operation)
        /// </summary>
        /// <example>
        ///     192 for V100 alarm inputs
        /// </example>
        public ushort LRUL => m_LRUL;

        /// <summary>
        ///     Lower limit of A/D values for a close circuit (Normal Operation)
        /// </summary>
        /// <example>
        ///     0 for V100, V200, V300 and V1000
        /// </example>
        public ushort LRLL => m_LRLL;

        #endregion Properties

        #region Static Accessors

        /// <summary>
        ///     Returns the default limits for the given board types and status bit.
        /// </summary>
        /// <param name="boardType">Board type.</param>
        /// <param name="statusBit">Status bit that the limits are for.</param>
        /// <returns>ADLimit instance assigned to the status bit.</returns>
        /// <exception cref="ArgumentOutOfRangeException">
        ///     Thrown if an unexpected board type or statusbit is
        ///     encountered.
        /// </exception>
        public static AtoDLimit GetDefaults(BoardType boardType, int statusBit)
        {
            switch (boardType)
            {
                case BoardType.V100:
                // VertxM is routed through the V100 table, so its status bits are read as
                // V100StatusBit values.
                case BoardType.VertxM:
                    // The int is cast to the board's enum without any check. An unknown bit
                    // reaches the default case of the helper and throws there.
                    return GetDefaultsForV100((V100StatusBit)statusBit);
                case BoardType.V200:
                    return GetDefaultsForV200((V200StatusBit)statusBit);
                case BoardType.V300:
                    return GetDefaultsForV300((V300StatusBit)statusBit);
                case BoardType.V1000:
                    return GetDefaultsForV1000((V1000StatusBit)statusBit);
                case BoardType.V2000:
                // The V100 and V2000 share their status bits: the defaults of either are the V2000's.
                case BoardType.V100or2000:
                    return GetDefaultsForV2000((V2000StatusBit)statusBit);
                case BoardType.Edge:
                    return GetDefaultsForEdge((EdgeStatusBit)statusBit);
                default:
                    throw new ArgumentOutOfRangeException(nameof(boardType), "Unexpected board type while getting default A/D limits");
            }
        }

        /// <summary>
        ///     Returns the A/D limits for the specified statusbit on an Edge.
        /// </summary>
        /// <param name="statusBit">The status bit.</param>
        /// <returns>ADLimit assigned to the status bit specified</returns>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if an unexpected statusbit is encountered.</exception>
        private static AtoDLimit GetDefaultsForEdge(EdgeStatusBit statusBit)
        {
            switch (statusBit)
            {
                case EdgeStatusBit.S_OTHER_0_AlarmInput_A0_TERM_1:
                case EdgeStatusBit.S_OTHER_0_AlarmInput_B0_TERM_2:
                case EdgeStatusBit.S_OTHER_0_AlarmInput_C0_TERM_3:
                    return ADLimits_Edge_AlarmInput_NO_2State;
                case EdgeStatusBit.S_D0:
                    return ADLimits_Edge_DoorSwitch_NC_2State;
                case EdgeStatusBit.S_REX0:
                    return ADLimits_Edge_RexSwitch_NO_2State;
                default:
                    // ReSharper disable once NotResolvedInText
                    throw new ArgumentOutOfRangeException("statusBit");
            }
        }

        /// <summary>
        ///     Returns the A/D limits for the specified statusbit on a V100.
        /// </summary>
        /// <param name="statusBit">The status bit.</param>
        /// <returns>ADLimit assigned to the status bit specified</returns>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if an unexpected statusbit is encountered.</exception>
        private static AtoDLimit GetDefaultsForV100(V100StatusBit statusBit)
        {
            switch (statusBit)
            {
                case V100StatusBit.S_OTHER_0_AlarmInput_A0_TERM_4:
                case V100StatusBit.S_OTHER_0_AlarmInput_B0_TERM_5:
                case V100StatusBit.S_OTHER_0_AlarmInput_C0_TERM_6:
                    return ADLimits_V100_AlarmInput_NO_2State;
                case V100StatusBit.S_D0:
                case V100StatusBit.S_D1:
                    return ADLimits_V100_DoorSwitch_NC_2State;
                case V100StatusBit.S_REX0:
                case V100StatusBit.S_REX1:
                    return ADLimits_V100_RexSwitch_NO_2State;
                default:
                    // ReSharper disable once NotResolvedInText
                    throw new ArgumentOutOfRangeException("statusBit");
            }
        }

        /// <summary>
        ///     Returns the A/D limits for the specified statusbit on a V200.
        /// </summary>
        /// <param name="statusBit">The status bit.</param>
        /// <returns>ADLimit assigned to the status bit specified</returns>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if an unexpected statusbit is encountered.</exception>
        private static AtoDLimit GetDefaultsForV200(V200StatusBit statusBit)
        {
            switch (statusBit)
            {
                case V200StatusBit.S_OTHER_0_AlarmInput_A0_TERM_S1:
                case V200StatusBit.S_OTHER_0_AlarmInput_B0_TERM_S2:
                case V200StatusBit.S_OTHER_0_AlarmInput_C0_TERM_S3:
                    return ADLimits_V200_AlarmInput_NO_2State;
                case V200StatusBit.S_I0_A_Standard_Input_P0_TERM_14:
                case V200StatusBit.S_I0_B_Standard_Input_P0_TERM_15:
                case V200StatusBit.S_I0_C_Standard_Input_P0_TERM_16:
                case V200StatusBit.S_I0_D_Standard_Input_P0_TERM_17:
                case V200StatusBit.S_I0_E_Standard_Input_P0_TERM_18:
                case V200StatusBit.S_I0_F_Standard_Input_P0_TERM_19:
                case V200StatusBit.S_I1_A_Standard_Input_P1_TERM_20:
                case V200StatusBit.S_I1_B_Standard_Input_P1_TERM_21:
                case V200StatusBit.S_I1_C_Standard_Input_P1_TERM_22:
                case V200StatusBit.S_I1_D_Standard_Input_P1_TERM_23:
                case V200StatusBit.S_I1_E_Standard_Input_P1_TERM_24:
                case V200StatusBit.S_I1_F_Standard_Input_P1_TERM_25:
                case V200StatusBit.S_I2_A_Standard_Input_P2_TERM_26:
                case V200StatusBit.S_I2_B_Standard_Input_P2_TERM_27:
                case V200StatusBit.S_I2_C_Standard_Input_P2_TERM_28:
                case V200StatusBit.S_I2_D_Standard_Input_P2_TERM_29:
                    return ADLimits_V200_InputPoint_NO_2State;
                default:
                    // ReSharper disable once NotResolvedInText
                    throw new ArgumentOutOfRangeException("statusBit");
            }
        }

        /// <summary>
        ///     Returns the A/D limits for the specified statusbit on a V300.
        /// </summary>
        /// <param name="statusBit">The status bit.</param>
        /// <returns>ADLimit assigned to the status bit specified</returns>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if an unexpected statusbit is encountered.</exception>
        private static AtoDLimit GetDefaultsForV300(V300StatusBit statusBit)
        {
            switch (statusBit)
            {
                case V300StatusBit.S_OTHER_0_AlarmInput_A0_TERM_10:
                case V300StatusBit.S_OTHER_0_AlarmInput_B0_TERM_12:
                case V300StatusBit.S_OTHER_0_AlarmInput_C0_TERM_14:
                    return ADLimits_V300_AlarmInput_NO_2State;
                case V300StatusBit.RX0_0:
                case V300StatusBit.RX1_2:
                    return ADLimits_V300_InputPoint_NO_2State;
                default:
                    // ReSharper disable once NotResolvedInText
                    throw new ArgumentOutOfRangeException("statusBit");
            }
        }

        /// <summary>
        ///     Returns the A/D limits for the specified statusbit on a V1000.
        /// </summary>
        /// <param name="statusBit">The status bit.</param>
        /// <returns>ADLimit assigned to the status bit specified</returns>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if an unexpected statusbit is encountered.</exception>
        private static AtoDLimit GetDefaultsForV1000(V1000StatusBit statusBit)
        {
            switch (statusBit)
            {
                case V1000StatusBit.S_OTHER_0_AlarmInput_A0_TERM_S1:
                case V1000StatusBit.S_OTHER_0_AlarmInput_B0_TERM_S2:
                case V1000StatusBit.S_OTHER_0_AlarmInput_C0_TERM_S3:
                    return ADLimits_V1000_AlarmInput_NO_2State;
                case V1000StatusBit.S_I0_A_Standard_Input_P0_TERM_5:
                case V1000StatusBit.S_I0_B_Standard_Input_P0_TERM_6:
                    return ADLimits_V1000_InputPoint_NO_2State;
                default:
                    // ReSharper disable once NotResolvedInText
                    throw new ArgumentOutOfRangeException("statusBit");
            }
        }

        /// <summary>
        ///     Returns the A/D limits for the specified statusbit on a V2000.
        /// </summary>
        /// <param name="statusBit">The status bit.</param>
        /// <returns>ADLimit assigned to the status bit specified</returns>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if an unexpected statusbit is encountered.</exception>
        private static AtoDLimit GetDefaultsForV2000(V2000StatusBit statusBit)
        {
            switch (statusBit)
            {
                case V2000StatusBit.S_OTHER_0_AlarmInput_A0_TERM_S1:
                case V2000StatusBit.S_OTHER_0_AlarmInput_B0_TERM_S2:
                case V2000StatusBit.S_OTHER_0_AlarmInput_C0_TERM_S3:
                // The board's own three inputs under their status bit names.
                case V2000StatusBit.Tamper:
                case V2000StatusBit.ACFailure:
                case V2000StatusBit.Battery:
                    return ADLimits_V2000_AlarmInput_NO_2State;
                case V2000StatusBit.S_D0:
                case V2000StatusBit.S_D1:
                case V2000StatusBit.Door1Monitor:
                case V2000StatusBit.Door2Monitor:
                    return ADLimits_V2000_DoorSwitch_NC_2State;
                case V2000StatusBit.S_REX0:
                case V2000StatusBit.S_REX1:
                case V2000StatusBit.Door1Rex:
                case V2000StatusBit.Door2Rex:
                    return ADLimits_V2000_RexSwitch_NO_2State;
                default:
                    // ReSharper disable once NotResolvedInText
                    throw new ArgumentOutOfRangeException("statusBit");
            }
        }

        #endregion
    }
}
