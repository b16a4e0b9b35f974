namespace GusCommunicator
{
    /// <summary>
    /// Static settings for reaching the local update service; all are public mutable fields, so any
    /// caller can change them before a Client is built.
    /// </summary>
    public class Constants
    {
        //Base url
        public static string GusBaseUri = @"https://localhost:4595/";

        //Notification endpoint to send notification back to GUS
        public static string GusNotifyScInstallationCompleteUri = "api/v1/Settings/SoftwareInstallationComleted";

        //Token generation endpoint
        public static string GusGetTokenUri = "Token";

        //Default payload format for token generation
        public static string GusDefaultTokenPayloadData = @"username=username&password={0}&grant_type=password";

        //Authentication schema
        public static string GusAutheticationSchema = "ScAuthentication";

        public static string GusDefaultPassword = null;

        //Secure Gus password
        public static string GusPassword = @"GUS_PASSWORD_PLACEHOLDER";
    }
}
