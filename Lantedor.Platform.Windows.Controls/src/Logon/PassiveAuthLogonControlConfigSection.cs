using Lantedor.Configuration;

namespace Lantedor.Platform.Windows.Controls.Logon
{
    /// <summary>
    /// Settings of the web sign-in control, read from the GeneralSettings configuration: whether
    /// the addresses the sign-in page downloads are shown as progress, and the CSS selector of the
    /// user name box that the control fills in for the user.
    /// </summary>
    public class PassiveAuthLogonControlConfigSection
    {
        /// <summary>The settings as configured when the application started.</summary>
        public static PassiveAuthLogonControlConfigSection InitialValues { get; } =
            GlobalConfigurationManager.GetConfigurationSection<PassiveAuthLogonControlConfigSection>("GeneralSettings");

        /// <summary>Whether each address the sign-in page downloads is shown in the progress text.</summary>
        public bool ShowDownloadedUrls { get; set; }

        /// <summary>The CSS selector of the user name box on the sign-in page; none leaves the box as the page fills it.</summary>
        public string UsernameQuerySelector { get; set; }
    }
}
