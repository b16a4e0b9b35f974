/*
 * Bit positions in a V200 gateway's status broadcast for tamper, AC power, battery and sixteen
 * numbered inputs.
 */
namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.StatusBits;

public enum V200StatusBit
{
    #region Misc

    /// <summary>
    /// Every condition has an even bit for its state and the next odd bit for its trouble flag, as
    /// with Tamper 0x0A and Tamper_Trouble 0x0B.
    /// </summary>
    Tamper_Trouble = 0x0B,
    Tamper = 0x0A,
    ACFailure_Trouble = 0x0D,
    ACFailure = 0x0C,
    Battery_Trouble = 0x0F,
    Battery = 0x0E,

    #endregion

    #region Inputs

    /// <summary>
    /// Inputs start at 0x10, just after the battery pair, and step by two, so InputN is 0x10 +
    /// 2*(N-1): Input05 is 0x10 + 8 = 0x18, with its trouble flag at 0x19.
    /// </summary>
    Input01_Trouble = 0x11,
    Input01 = 0x10,
    Input02_Trouble = 0x13,
    Input02 = 0x12,
    Input03_Trouble = 0x15,
    Input03 = 0x14,
    Input04_Trouble = 0x17,
    Input04 = 0x16,
    Input05_Trouble = 0x19,
    Input05 = 0x18,
    Input06_Trouble = 0x1B,
    Input06 = 0x1A,
    Input07_Trouble = 0x1D,
    Input07 = 0x1C,
    Input08_Trouble = 0x1F,
    Input08 = 0x1E,
    Input09_Trouble = 0x21,
    Input09 = 0x20,
    Input10_Trouble = 0x23,
    Input10 = 0x22,
    Input11_Trouble = 0x25,
    Input11 = 0x24,
    Input12_Trouble = 0x27,
    Input12 = 0x26,
    Input13_Trouble = 0x29,
    Input13 = 0x28,
    Input14_Trouble = 0x2B,
    Input14 = 0x2A,
    Input15_Trouble = 0x2D,
    Input15 = 0x2C,
    Input16_Trouble = 0x2F,
    /// <summary>
    /// Input16 at 0x2E and its trouble flag at 0x2F are the highest bits given an explicit value
    /// here.
    /// </summary>
    Input16 = 0x2E,

    #endregion
    // Names the callers (021, 023, 024) use; no file gives their values, so the compiler numbers them.
    S_OTHER_0_AlarmInput_A0_TERM_S1,
    S_OTHER_0_AlarmInput_B0_TERM_S2,
    S_OTHER_0_AlarmInput_C0_TERM_S3,
    S_I0_A_Standard_Input_P0_TERM_14,
    S_I0_B_Standard_Input_P0_TERM_15,
    S_I0_C_Standard_Input_P0_TERM_16,
    S_I0_D_Standard_Input_P0_TERM_17,
    S_I0_E_Standard_Input_P0_TERM_18,
    S_I0_F_Standard_Input_P0_TERM_19,
    S_I1_A_Standard_Input_P1_TERM_20,
    S_I1_B_Standard_Input_P1_TERM_21,
    S_I1_C_Standard_Input_P1_TERM_22,
    S_I1_D_Standard_Input_P1_TERM_23,
    S_I1_E_Standard_Input_P1_TERM_24,
    S_I1_F_Standard_Input_P1_TERM_25,
    S_I2_A_Standard_Input_P2_TERM_26,
    S_I2_B_Standard_Input_P2_TERM_27,
    S_I2_C_Standard_Input_P2_TERM_28,
    S_I2_D_Standard_Input_P2_TERM_29,
    Input00,
    PowerSupplySts,
    BatteryStatus,
}
