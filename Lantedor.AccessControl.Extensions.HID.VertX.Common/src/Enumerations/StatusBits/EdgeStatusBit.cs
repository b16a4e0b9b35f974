namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.StatusBits;

/// <summary>
/// Each input uses a pair of bits: the state bit is even and its trouble bit is the next odd one,
/// for example Tamper 18 and Tamper_Trouble 19.
/// </summary>
public enum EdgeStatusBit
{
    Door1Rex_Trouble = 9,
    Door1Rex = 8,

    Door1Monitor_Trouble = 13,
    Door1Monitor = 12,

    Tamper_Trouble = 19,
    Tamper = 18,
    ACFailure_Trouble = 21,
    ACFailure = 20,
    Battery_Trouble = 23,
    Battery = 22,

    /// <summary>
    /// Input Pass 1
    /// </summary>
    Door1_Held = 24,

    /// <summary>
    /// Input Pass 2
    /// </summary>
    Door1_Forced = 25,
    // Names the callers (021, 023, 024) use; no file gives their values, so the compiler numbers them.
    S_OTHER_0_AlarmInput_A0_TERM_1,
    S_OTHER_0_AlarmInput_B0_TERM_2,
    S_OTHER_0_AlarmInput_C0_TERM_3,
    S_D0,
    S_REX0,
    Inp1StsBit,
    Inp2StsBit,
    AcPower,
    BatteryStatus,
}
