// Stand-in for the host platform's named text keys of the workspace (read through TLanguage, which gives the key's name here).
namespace Lantedor.Sentinel.Resources
{
    public enum Tkey
    {
        WORD_LOADING,
        INSUFFICIENT_PRIVILEGES,
        PLATFORM_LOGIN_ERR_WINCNXTITLE,
        PLATFORM_APPLICATION_ALREADY_RUNNING,
        PLATFORM_APPLICATION_ALREADY_RUNNING_DESC,
        PASSWORD_POLICY_LOWERCASE_LABEL,
        PASSWORD_POLICY_MIN_LENGTH_LABEL,
        PASSWORD_POLICY_MIN_CHARACTERS_LABEL,
        PASSWORD_POLICY_MAX_CHARACTERS_LABEL,
        PASSWORD_POLICY_SPECIAL_CHARACTERS_LABEL,
        PASSWORD_POLICY_UPPERCASE_LABEL,
        PLACEHOLDER_DATE_TIME,
        FORMATTED_MONTH_DAY,
        NUMERIC_ERROR,
        EMAIL_ERROR,
        SplashScreen_Cancel_ControlBox_Tooltip,
        SplashScreen_Minimize_ControlBox_Tooltip,
        Misc_Unknown,
    }
}
