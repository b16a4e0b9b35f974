/*
 * Lists the outcomes a restart task can report, with None as zero.
 */
namespace Lantedor.AccessControl.Extensions.HID.VertX.Secure.Api
{
    public enum RestartTaskResult
    {
        None = 0,
        Succeeded,
        CommandError,
        RestartEventTimeout,
        NotSupported,
        ManualResetEventForTaskRestartWasDisposed,
    }
}
