// Stand-in for the host platform's Lantedor.AccessControl.Common.Enumerations.PowerInputMeaning (meaning of a Mercury door's power input); members the SMC driver names.
namespace Lantedor.AccessControl.Common.Enumerations
{
    public enum PowerInputMeaning
    {
        Normal,
        NotDetected,
        Strike,
        DoHaveAnAuxilliaryRelayOutput,
        DoHaveAnExitSenseInput,
    }
}
