namespace TelroTo.Common
{
    public enum FederatedState
    {
        Off = 0,
        On = 1,
        /// <summary>
        /// Undefined is 2, not the default.
        /// </summary>
        Undefined = 2
    }
}
