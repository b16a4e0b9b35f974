/*
 * Connection kinds are numbered by declaration order, from zero (None) through seven (TelroTo).
 */
namespace TelroTo.Business.Model
{
    public enum SignalRConnectionType
    {
        None,
        Master,
        Webpage,
        ImmediateUpdate,
        LegacyMaster,
        LegacySlave,
        Web,
        TelroTo
    }
}
