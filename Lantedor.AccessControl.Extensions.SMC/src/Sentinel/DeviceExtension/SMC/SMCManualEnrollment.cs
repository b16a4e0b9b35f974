namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using System.Net;
    using System.Windows.Controls;
    using Lantedor.Sentinel.Resources;

    /// <summary>
    /// The add-unit wizard's page for an SMC unit: its address, or a full request base, and the account to log
    /// on with.
    /// </summary>
    public sealed class SMCManualEnrollment : UserControl
    {
        private readonly TextBox m_address = new TextBox();
        private readonly TextBox m_requestBase = new TextBox();
        private readonly TextBox m_username = new TextBox();
        private readonly PasswordBox m_password = new PasswordBox();
        private readonly CheckBox m_ignoreWebProxy = new CheckBox { Content = "Bypass web proxy" };

        public SMCManualEnrollment()
        {
            var panel = new StackPanel();
            panel.Children.Add(new Label { Content = TLanguage.GetString(368) });
            panel.Children.Add(m_address);
            panel.Children.Add(new Label { Content = "Request base" });
            panel.Children.Add(m_requestBase);
            panel.Children.Add(new Label { Content = "User name" });
            panel.Children.Add(m_username);
            panel.Children.Add(new Label { Content = "Password" });
            panel.Children.Add(m_password);
            panel.Children.Add(m_ignoreWebProxy);
            Content = panel;
        }

        /// <summary>
        /// What the user entered. Without a request base the unit is reached over HTTPS at its address; without
        /// a valid address it is reached through the request base only.
        /// </summary>
        public SMCManualEnrollmentInfo EnrollmentInfo
        {
            get
            {
                IPAddress.TryParse(m_address.Text.Trim(), out var ip);
                var requestBase = string.IsNullOrWhiteSpace(m_requestBase.Text)
                    ? (ip == null ? null : "https://" + ip)
                    : m_requestBase.Text.Trim();
                return new SMCManualEnrollmentInfo(ip ?? IPAddress.Any, m_username.Text, m_password.Password, requestBase, m_ignoreWebProxy.IsChecked == true);
            }
        }
    }
}
