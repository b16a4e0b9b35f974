namespace Lantedor.AccessControl.HID.Extensions.Vertx.DataModel.UI.VertX
{
    using System.Net;
    using System.Windows.Controls;
    using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
    using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.VertXInfo;

    /// <summary>
    /// The add-unit wizard's page for a VertX unit (the descriptor's TypeManualEnrollmentUI): its address, MAC
    /// address, the account to log on with and whether it is reached in secure mode.
    /// </summary>
    public sealed class VertXManualEnrollment : UserControl
    {
        private readonly TextBox m_address = new TextBox();
        private readonly TextBox m_macAddress = new TextBox();
        private readonly TextBox m_username = new TextBox();
        private readonly PasswordBox m_password = new PasswordBox();
        private readonly CheckBox m_secureMode = new CheckBox { Content = "Secure mode" };

        public VertXManualEnrollment()
        {
            var panel = new StackPanel();
            panel.Children.Add(new Label { Content = "Address" });
            panel.Children.Add(m_address);
            panel.Children.Add(new Label { Content = "MAC address" });
            panel.Children.Add(m_macAddress);
            panel.Children.Add(new Label { Content = "User name" });
            panel.Children.Add(m_username);
            panel.Children.Add(new Label { Content = "Password" });
            panel.Children.Add(m_password);
            panel.Children.Add(m_secureMode);
            Content = panel;
        }

        /// <summary>What the user entered, on the unit's control port.</summary>
        public VertXAddUnitInfo UnitInfo
        {
            get
            {
                IPAddress.TryParse(m_address.Text.Trim(), out var ip);
                return new VertXAddUnitInfo(new IPEndPoint(ip ?? IPAddress.None, new Descriptor().ControlPort), m_macAddress.Text.Trim(),
                    m_username.Text, m_password.Password, string.Empty, string.Empty, m_secureMode.IsChecked == true);
            }
        }
    }
}
