namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.StatusBits;

/// <summary>
/// Status bits that are broadcasted by the VertX V1200 Gateway in order to inform us about the sensors' status
/// </summary>
public enum V300StatusBit
{
    #region Inputs

    /// <summary>
    /// Input2 starts at 0x04, so bits 0x02 and 0x03 are skipped; the state bit is even and trouble
    /// is the next odd bit.
    /// </summary>
    Input1_Trouble = 0x01,
    Input1 = 0x00,
    Input2_Trouble = 0x05,
    Input2 = 0x04,
    Tamper_Trouble = 0x0B,
    Tamper = 0x0A,
    ACFailure_Trouble = 0x0D,
    ACFailure = 0x0C,
    Battery_Trouble = 0x0F,
    Battery = 0x0E,

    #endregion
    // Names the callers (021, 023, 024) use; no file gives their values, so the compiler numbers them.
    S_OTHER_0_AlarmInput_A0_TERM_10,
    S_OTHER_0_AlarmInput_B0_TERM_12,
    S_OTHER_0_AlarmInput_C0_TERM_14,
    RX0_0,
    RX1_2,
    PowerSupplySts,
    BatteryStatus,
    Input0,
}
