/*
 * Edits how the role reaches the unit through three labelled fields: request base, user name and
 * password. PopulateUi copies the current Descriptor into the boxes. ReadUi copies the box
 * contents back onto whichever descriptor it is given. Any change in any box sets Dirty.
 */
namespace Lantedor.AccessControl.Extensions.SMC.UI
{
    using System;
    using System.Windows.Controls;
    using Lantedor.Sentinel.DeviceExtension.SMC;
    using Lantedor.Sentinel.Resources;

    /// <summary>
    /// How the role reaches the unit: its address (request base) and the account it logs on with.
    /// </summary>
    public sealed class SmcUiContainerConnectivitySettings : SmcUiContainerBase
    {
        private readonly TextBox m_requestBase = new TextBox();
        private readonly TextBox m_username = new TextBox();
        private readonly PasswordBox m_password = new PasswordBox();

        public SmcUiContainerConnectivitySettings()
        {
            var panel = new StackPanel();
            panel.Children.Add(new Label { Content = TLanguage.GetString(368) });
            panel.Children.Add(m_requestBase);
            panel.Children.Add(new Label { Content = "User name" });
            panel.Children.Add(m_username);
            panel.Children.Add(new Label { Content = "Password" });
            panel.Children.Add(m_password);
            // Every edit, down to each keystroke, sets Dirty; nothing in this class clears it
            // again.
            m_requestBase.TextChanged += (s, e) => Dirty = true;
            m_username.TextChanged += (s, e) => Dirty = true;
            m_password.PasswordChanged += (s, e) => Dirty = true;
            Content = panel;
        }

        public override string Text => "Connectivity";

        public override Guid ControlCategory => new Guid("{6C2A9E1D-8B47-4F3A-A1D5-2E9C7B0F4A63}");

        protected override void PopulateUi()
        {
            // A null Descriptor or null field shows as an empty box. Assigning a different value
            // here raises the change events wired in the constructor, so populating also sets
            // Dirty.
            m_requestBase.Text = Descriptor?.RequestBase ?? string.Empty;
            m_username.Text = Descriptor?.Username ?? string.Empty;
            m_password.Password = Descriptor?.Password ?? string.Empty;
        }

        protected override void ReadUi(SMCDescriptor descriptor)
        {
            // Values are written back exactly as they stand, so an emptied box becomes an empty
            // string, not null.
            descriptor.RequestBase = m_requestBase.Text;
            descriptor.Username = m_username.Text;
            descriptor.Password = m_password.Password;
        }
    }
}
