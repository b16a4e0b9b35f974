namespace TelroTo.Business.Model.SignalR.Master
{
    /// <summary>
    /// Specify the version of the Install command to run on the slave side, based on the capability
    /// of the slave to interpret new parameters.
    /// </summary>
    public enum InstallUpdateType
    {
        /// <summary>
        /// Default super legacy command.
        /// </summary>
        None = 0,

        /// <summary>
        /// Legacy command to support legacy slaves.
        /// </summary>
        Mandatory = 100000,

        /// <summary>
        /// Install command to support SC updates on legacy slave until AdminService v1 and Security Center takes over to handle such request.
        /// </summary>
        SecurityCenter = 200000,
    }
}
