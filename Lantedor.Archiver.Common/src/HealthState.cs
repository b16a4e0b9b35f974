namespace Lantedor.Archiver.Common
{
    /// <summary>
    /// The health an archiver reports for itself in a mastership change request.
    /// </summary>
    public enum HealthState
    {
        Healthy,
        Warning,
        Error
    }
}
