namespace TelroTo.Business.Model
{
    /// <summary>The Windows account the update service runs as (its password is never given out).</summary>
    public class ServiceUser
    {
        public string Username { get; set; }
    }
}
