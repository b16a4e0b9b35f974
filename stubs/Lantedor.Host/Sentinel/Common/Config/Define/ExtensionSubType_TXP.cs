// Stand-in for the host platform's Lantedor.Sentinel.Common.Config.Define.ExtensionSubType_TXP: the sub-types of Talrorix-based (SMC) units, kept in a descriptor's byte ExtensionSubType (3 is the SMC simulator).
namespace Lantedor.Sentinel.Common.Config.Define
{
    public readonly struct ExtensionSubType_TXP
    {
        public static readonly ExtensionSubType_TXP SMC_v1 = new ExtensionSubType_TXP(0);
        public static readonly ExtensionSubType_TXP SMC_v15 = new ExtensionSubType_TXP(1);
        public static readonly ExtensionSubType_TXP SMC_v2 = new ExtensionSubType_TXP(2);
        public static readonly ExtensionSubType_TXP SMC_SmcSim = new ExtensionSubType_TXP(3);

        private ExtensionSubType_TXP(byte value) { Value = value; }

        public byte Value { get; }

        public static implicit operator byte(ExtensionSubType_TXP subType) => subType.Value;

        public override string ToString() => Value.ToString();
    }
}
