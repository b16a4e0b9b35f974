namespace TelroTo.Business.Model
{
    /// <summary>Why the valid updates of the system could not be had from the online service.</summary>
    public enum GetValidUpdatesErrorCode
    {
        InvalidSystemId = 1,
        UpdateNotAllowed = 2,
        InvalidRequestProducts = 3,
        SystemNotVerified = 4
    }
}
