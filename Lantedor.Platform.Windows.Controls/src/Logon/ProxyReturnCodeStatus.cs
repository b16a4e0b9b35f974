namespace Lantedor.Platform.Windows.Controls.Logon
{
    /// <summary>
    /// How a step result of a logon test reads: nothing, a plain line, a success or an error.
    /// </summary>
    public enum ProxyReturnCodeStatus
    {
        None,
        Normal,
        Success,
        Error,
    }
}
