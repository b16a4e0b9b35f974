namespace TelroTo.Business.Model
{
    /// <summary>Keys of the error dictionaries a Security Center directory validation fills (see DirectoryValidation).</summary>
    public static class ErrorTypes
    {
        public const int DIRECTORY = 1;
        public const int SERVER_ADMIN_CREDENTIALS = 2;
        public const int SECURITY_CENTER_CREDENTIALS = 3;
        public const int SERVER_ADMIN_PORT = 4;
    }
}
