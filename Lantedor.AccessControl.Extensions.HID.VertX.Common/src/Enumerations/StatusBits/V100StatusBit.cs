namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.StatusBits;
/// <summary>
/// Status bits that are broadcasted by the VertX V1000/2000 Gateway in order to inform us about the sensors' status
/// </summary>
public enum V100StatusBit
{
    #region Readers

    /// <summary>
    /// Reader 2 takes the lower bit, 0x04, and reader 1 the higher, 0x05.
    /// </summary>
    Reader1ImAliveFail = 0x05,
    Reader2ImAliveFail = 0x04,

    #endregion Readers

    #region Door 1

    /// <summary>
    /// Each input has its state on the even bit and trouble on the next odd bit.
    /// </summary>
    Door1Rex_Trouble = 0x09,
    Door1Rex = 0x08,

    Door1Monitor_Trouble = 0x0D,
    Door1Monitor = 0x0C,

    Door1_Held = 0x18,
    Door1_Forced = 0x19,

    #endregion Door 1

    #region Door 2

    /// <summary>
    /// Door 2 bits interleave with door 1: rex is at 0x0A and 0x0B, between door 1 rex and door 1
    /// monitor.
    /// </summary>
    Door2Rex_Trouble = 0x0B,
    Door2Rex = 0x0A,
    Door2Monitor_Trouble = 0x0F,
    Door2Monitor = 0x0E,

    Door2_Held = 0x1A,
    Door2_Forced = 0x1B,

    #endregion Door 2

    #region Misc

    Tamper_Trouble = 0x13,
    Tamper = 0x12,
    ACFailure_Trouble = 0x15,
    ACFailure = 0x14,
    Battery_Trouble = 0x17,
    Battery = 0x16,

    #endregion Misc
    // Names the callers (021, 023, 024) use; no file gives their values, so the compiler numbers them.
    S_OTHER_0_AlarmInput_A0_TERM_4,
    S_OTHER_0_AlarmInput_B0_TERM_5,
    S_OTHER_0_AlarmInput_C0_TERM_6,
    S_D0,
    S_D1,
    S_REX0,
    S_REX1,
    Inp1StsBit,
    Inp2StsBit,
    Inp3StsBit,
    Inp4StsBit,
    PowerSupplySts,
    BatteryStatus,
    DoorDIn,
    DestDIn,
}
