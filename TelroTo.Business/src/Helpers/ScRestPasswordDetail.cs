namespace TelroTo.Business.Helpers
{
    /// <summary>The Security Center REST password as LantedorServer.gconfig holds it, and whether it is encrypted there.</summary>
    internal class ScRestPasswordDetail
    {
        public string Password { get; set; }
        public bool IsEncrypted { get; set; }
    }
}
