namespace TelroTo.OnlineServiceProxy.Models.Online.Responses
{
    /// <summary>Error codes of the online service's valid-updates answer.</summary>
    public enum ValidUpdatesErrorCode
    {
        None = 0,
        UnknownSystemId = 1,
        UnallowedUpdate = 2,
        InvalidRequest = 3
    }
}
