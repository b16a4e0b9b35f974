/*
 * Bit positions in a V2000 gateway's status broadcast for two doors, tamper, AC power and battery.
 */
namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.StatusBits;

public enum V2000StatusBit
{
    #region Door 1

    /// <summary>
    /// Each condition has an even bit for its state and its _Trouble flag on the odd bit just
    /// above, so Rex 0x08 pairs with 0x09.
    /// </summary>
    Door1Rex_Trouble = 0x09,
    Door1Rex = 0x08,

    Door1Monitor_Trouble = 0x0D,
    Door1Monitor = 0x0C,

    /// <summary>
    /// Held and forced take four bits in a row, 0x18 to 0x1B, with no trouble flags.
    /// </summary>
    Door1_Held = 0x18,
    Door1_Forced = 0x19,
    #endregion

    #region Door 2

    Door2Rex_Trouble = 0x0B,
    Door2Rex = 0x0A,
    Door2Monitor_Trouble = 0x0F,
    Door2Monitor = 0x0E,

    Door2_Held = 0x1A,
    Door2_Forced = 0x1B,

    #endregion

    #region Misc

    Tamper_Trouble = 0x13,
    Tamper = 0x12,
    ACFailure_Trouble = 0x15,
    ACFailure = 0x14,
    Battery_Trouble = 0x17,
    Battery = 0x16,
    #endregion
    // Names the callers (021, 023, 024) use; no file gives their values, so the compiler numbers them.
    S_OTHER_0_AlarmInput_A0_TERM_S1,
    S_OTHER_0_AlarmInput_B0_TERM_S2,
    S_OTHER_0_AlarmInput_C0_TERM_S3,
    S_D0,
    S_D1,
    S_REX0,
    S_REX1,
    Input0,
    Input1,
    Input2,
    Input3,
    PowerSupplySts,
    BatteryStatus,
    DoorDIn,
    DestDIn,
}
