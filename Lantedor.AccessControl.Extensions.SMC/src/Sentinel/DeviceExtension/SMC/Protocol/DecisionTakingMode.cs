namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Who takes the access decisions: the unit on its own (independent) or the host software (mixed mode).
    /// </summary>
    public enum DecisionTakingMode
    {
        DtmIndependent,
        DtmSoftware,
    }
}
