// Stand-in for the host platform's severity of a diagnostic message as shown to the user.
namespace Lantedor.Synergis.Routables.Actions.Diagnostic
{
    public enum DisplayStatus
    {
        Success,
        Warning,
        Error,
        NotVisible
    }
}
