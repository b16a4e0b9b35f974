// Stand-in for the host platform's outcome of a diagnostic step.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum Result
    {
        Success,
        Warning,
        Error,
        NotAvailable,
        Fail,
        Failure,
    }
}
