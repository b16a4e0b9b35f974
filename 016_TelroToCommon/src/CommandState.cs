namespace TelroTo.Common
{
    /// <summary>
    /// The numbers are explicit, so new states must be appended to keep existing values unchanged.
    /// </summary>
    public enum CommandState
    {
        Idle = 0,
        InProgress = 1,
        Completed = 2,
        Failure = 3,
        Exception = 4,
        Rejected = 5
    }
}
