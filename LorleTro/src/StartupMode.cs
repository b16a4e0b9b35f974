namespace LorleTro
{
    /// <summary>
    /// Enum representing the different modes the service can be executed in.
    /// </summary>
    public enum StartupMode
    {
        /// <summary>
        /// Self contained mode.
        /// </summary>
        SelfContained,
        /// <summary>
        /// WCF mode.
        /// </summary>
        Wcf,
        /// <summary>
        /// REST mode.
        /// </summary>
        Rest,
        /// <summary>
        /// PowerShell mode; the other members already carry summaries, so this fills the one gap.
        /// </summary>
        PowerShell
    }
}
