namespace TelroTo.Common
{
    /// <summary>
    /// The numbers are explicit, so new states must be appended to keep existing values unchanged.
    /// The end states carry the names the commands raise (EndSuccessful, EndError, EndException).
    /// </summary>
    public enum CommandState
    {
        Idle = 0,
        InProgress = 1,
        EndSuccessful = 2,
        EndError = 3,
        EndException = 4,
        Rejected = 5
    }
}
