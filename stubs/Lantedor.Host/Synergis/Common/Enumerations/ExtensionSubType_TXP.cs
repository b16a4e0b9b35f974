// Stand-in for the host platform's Lantedor.Synergis.Common.Enumerations.ExtensionSubType_TXP (sub-types of Talrorix-based (SMC) units); members the SMC driver names.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum ExtensionSubType_TXP
    {
        SMC_v1,
        SMC_v15,
        SMC_v2,
        SMC_SmcSim,
    }
}
