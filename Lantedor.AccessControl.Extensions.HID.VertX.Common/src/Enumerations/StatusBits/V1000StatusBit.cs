namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.StatusBits;

/// <summary>
/// Status bits that are broadcasted by the VertX V1000 Gateway in order to inform us about the sensors' status
/// </summary>
public enum V1000StatusBit
{
    #region Inputs

    /// <summary>
    /// Pairs run state on the even bit and trouble on the next odd bit; bits 4 to 7 are unused
    /// here.
    /// </summary>
    Input1_Trouble = 0x01,
    Input1 = 0x00,
    Input2_Trouble = 0x03,
    Input2 = 0x02,

    #endregion

    #region Misc

    Tamper_Trouble = 0x09,
    Tamper = 0x08,
    ACFailure_Trouble = 0x0B,
    ACFailure = 0x0A,
    Battery_Trouble = 0x0D,
    Battery = 0x0C,
    #endregion
    // Names the callers (021, 023, 024) use; no file gives their values, so they follow the bits above.
    PowerSupplySts = Battery_Trouble + 1,
    BatteryStatus,
    Input0,
    // The unit's alarm and standard inputs by their terminals: the bits EepromDefaultValueInitializer asks their A/D
    // defaults for (8, 10, 12, 0 and 2).
    S_OTHER_0_AlarmInput_A0_TERM_S1 = Tamper,
    S_OTHER_0_AlarmInput_B0_TERM_S2 = ACFailure,
    S_OTHER_0_AlarmInput_C0_TERM_S3 = Battery,
    S_I0_A_Standard_Input_P0_TERM_5 = Input1,
    S_I0_B_Standard_Input_P0_TERM_6 = Input2,
}
