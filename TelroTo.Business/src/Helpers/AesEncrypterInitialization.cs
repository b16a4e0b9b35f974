namespace TelroTo.Business.Helpers
{
    /// <summary>The key and vector (base64) read from Security Center's encryptor to decrypt its REST password.</summary>
    internal class AesEncrypterInitialization
    {
        public string Key { get; set; }
        public string Vector { get; set; }
    }
}
