using System;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Lantedor.Platform.Windows.Controls
{
	/// <summary>
	/// Control used to display and/or modify basic IP network settings.
	/// </summary>
	public partial class UnitNetworkSettings : UserControl
	{
		#region Dependency Properties

		/// <summary>
		/// Dependency property for <see cref="CommandPort"/>.
		/// </summary>
		public static readonly DependencyProperty CommandPortProperty = DependencyProperty.Register("CommandPort", typeof(int), typeof(UnitNetworkSettings), new PropertyMetadata(6677));

		/// <summary>
		/// Dependency property for <see cref="DiscoveryPort"/>.
		/// </summary>
		public static readonly DependencyProperty DiscoveryPortProperty = DependencyProperty.Register("DiscoveryPort", typeof(int), typeof(UnitNetworkSettings), new PropertyMetadata(1800));

		/// <summary>
		/// Dependency property for <see cref="DisplayGateway"/>.
		/// </summary>
		public static readonly DependencyProperty DisplayGatewayProperty = DependencyProperty.Register("DisplayGateway", typeof(bool), typeof(UnitNetworkSettings), new UIPropertyMetadata(true));

		/// <summary>
		/// Dependency property for <see cref="DisplaySubnetMask"/>.
		/// </summary>
		public static readonly DependencyProperty DisplaySubnetMaskProperty = DependencyProperty.Register("DisplaySubnetMask", typeof(bool), typeof(UnitNetworkSettings), new UIPropertyMetadata(true));

		/// <summary>
		/// Dependency property for the extra settings element.
		/// </summary>
		public static readonly DependencyProperty ExtraSettingsProperty = DependencyProperty.Register("ExtraSettings", typeof(UIElement), typeof(UnitNetworkSettings), new PropertyMetadata(null));

		/// <summary>
		/// Dependency property for <see cref="Gateway"/>.
		/// </summary>
		public static readonly DependencyProperty GatewayProperty = DependencyProperty.Register("Gateway", typeof(IPAddress), typeof(UnitNetworkSettings), new PropertyMetadata(IPAddress.Any, OnUnitNetworkSettingsChanged));

		/// <summary>
		/// Dependency property for <see cref="IsChangeDiscoveryPortSupported"/>.
		/// </summary>
		public static readonly DependencyProperty IsChangeDiscoveryPortSupportedProperty = DependencyProperty.Register("IsChangeDiscoveryPortSupported", typeof(bool), typeof(UnitNetworkSettings), new PropertyMetadata(true));

		/// <summary>
		/// Dependency property for <see cref="IsCommandPortChangeSupported"/>.
		/// </summary>
		public static readonly DependencyProperty IsCommandPortChangeSupportedProperty = DependencyProperty.Register("IsCommandPortChangeSupported", typeof(bool), typeof(UnitNetworkSettings), new PropertyMetadata(true));

		/// <summary>
		/// Dependency property for <see cref="IsCommandPortSupported"/>.
		/// </summary>
		public static readonly DependencyProperty IsCommandPortSupportedProperty = DependencyProperty.Register("IsCommandPortSupported", typeof(bool), typeof(UnitNetworkSettings), new PropertyMetadata(false));

		/// <summary>
		/// Dependency property for <see cref="IsDhcpSupported"/>.
		/// </summary>
		public static readonly DependencyProperty IsDhcpSupportedProperty = DependencyProperty.Register("IsDhcpSupported", typeof(bool), typeof(UnitNetworkSettings), new PropertyMetadata(false));

		/// <summary>
		/// Dependency property for <see cref="IsDiscoveryPortSupported"/>.
		/// </summary>
		public static readonly DependencyProperty IsDiscoveryPortSupportedProperty = DependencyProperty.Register("IsDiscoveryPortSupported", typeof(bool), typeof(UnitNetworkSettings), new PropertyMetadata(false));

		/// <summary>
		/// Dependency property for <see cref="IsIpChangeSupported"/>.
		/// </summary>
		public static readonly DependencyProperty IsIpChangeSupportedProperty = DependencyProperty.Register("IsIpChangeSupported", typeof(bool), typeof(UnitNetworkSettings), new PropertyMetadata(true));

		/// <summary>
		/// Dependency property for <see cref="IsIpSupported"/>.
		/// </summary>
		public static readonly DependencyProperty IsIpSupportedProperty = DependencyProperty.Register("IsIpSupported", typeof(bool), typeof(UnitNetworkSettings), new PropertyMetadata(false));

		/// <summary>
		/// Dependency property for <see cref="LocalIp"/>.
		/// </summary>
		public static readonly DependencyProperty LocalIpProperty = DependencyProperty.Register("LocalIp", typeof(IPAddress), typeof(UnitNetworkSettings), new PropertyMetadata(IPAddress.Any, OnUnitNetworkSettingsChanged));

		/// <summary>
		/// Dependency property for <see cref="PublicIp"/>.
		/// </summary>
		public static readonly DependencyProperty PublicIpProperty = DependencyProperty.Register("PublicIp", typeof(IPAddress), typeof(UnitNetworkSettings), new PropertyMetadata(IPAddress.Any));

		/// <summary>
		/// Dependency property for the server response time.
		/// </summary>
		public static readonly DependencyProperty ServerResponseTimeProperty = DependencyProperty.Register("ServerResponseTime", typeof(int), typeof(UnitNetworkSettings), new PropertyMetadata(100));

		/// <summary>
		/// Dependency property for <see cref="SubnetMask"/>.
		/// </summary>
		public static readonly DependencyProperty SubnetMaskProperty = DependencyProperty.Register("SubnetMask", typeof(IPAddress), typeof(UnitNetworkSettings), new PropertyMetadata(IPAddress.Any, OnUnitNetworkSettingsChanged));

		/// <summary>
		/// Dependency property for <see cref="UseDefaultLogin"/>.
		/// </summary>
		public static readonly DependencyProperty UseDefaultLoginProperty = DependencyProperty.Register("UseDefaultLogin", typeof(bool), typeof(UnitNetworkSettings), new PropertyMetadata(false));

		/// <summary>
		/// Dependency property for <see cref="UseDhcp"/>.
		/// </summary>
		public static readonly DependencyProperty UseDhcpProperty = DependencyProperty.Register("UseDhcp", typeof(bool), typeof(UnitNetworkSettings), new PropertyMetadata(false, OnUnitNetworkSettingsChanged));

		/// <summary>
		/// Dependency property for <see cref="NeedRebootOnIpSettingsChange"/>.
		/// </summary>
		public static readonly DependencyProperty NeedRebootOnIpSettingsChangeProperty = DependencyProperty.Register("NeedRebootOnIpSettingsChange", typeof(bool), typeof(UnitNetworkSettings), new PropertyMetadata(false));

		/// <summary>
		/// Dependency property for <see cref="NeedRebootOnCommandPortSettingsChange"/>.
		/// </summary>
		public static readonly DependencyProperty NeedRebootOnCommandPortSettingsChangeProperty = DependencyProperty.Register("NeedRebootOnCommandPortSettingsChange", typeof(bool), typeof(UnitNetworkSettings), new PropertyMetadata(false));
		
		/// <summary>
		/// Dependency property for <see cref="DisplayHostName"/>.
		/// </summary>
		public static readonly DependencyProperty DisplayHostNameProperty = DependencyProperty.Register("DisplayHostName", typeof(bool), typeof(UnitNetworkSettings), new PropertyMetadata(false));

		/// <summary>
		/// Dependency property for <see cref="ChangeHostnameSupported"/>.
		/// </summary>
		public static readonly DependencyProperty ChangeHostnameSupportedProperty = DependencyProperty.Register("ChangeHostnameSupported", typeof(bool), typeof(UnitNetworkSettings), new PropertyMetadata(false));

		/// <summary>
		/// Dependency property for <see cref="HostName"/>.
		/// </summary>
		public static readonly DependencyProperty HostNameProperty = DependencyProperty.Register("HostName", typeof(string), typeof(UnitNetworkSettings), new PropertyMetadata(""));

		/// <summary>
		/// Dependency property for <see cref="DisplayHostNameCertificateWarning"/>.
		/// </summary>
		public static readonly DependencyProperty DisplayHostNameCertificateWarningProperty = DependencyProperty.Register("DisplayHostNameCertificateWarning", typeof(bool), typeof(UnitNetworkSettings), new PropertyMetadata(false));

		/// <summary>
		/// Dependency property for <see cref="IsIPv4"/>.
		/// </summary>
		public static readonly DependencyProperty IsIPv4Property = DependencyProperty.Register("IsIPv4", typeof(bool), typeof(UnitNetworkSettings), new PropertyMetadata(false, OnUnitNetworkSettingsChanged));

		/// <summary>
		/// Dependency property for <see cref="PrefixLength"/>.
		/// </summary>
		public static readonly DependencyProperty PrefixLengthProperty = DependencyProperty.Register("PrefixLength", typeof(int), typeof(UnitNetworkSettings), new PropertyMetadata(64));

		/// <summary>
		/// Dependency property for <see cref="IsHostnameValid"/>.
		/// </summary>
		public static readonly DependencyProperty IsHostnameValidProperty = DependencyProperty.Register("IsHostnameValid", typeof(bool), typeof(UnitNetworkSettings), new PropertyMetadata(true));

		/// <summary>
		/// Dependency property for <see cref="IsNetworkSettingsCombinationValid"/>.
		/// </summary>
		public static readonly DependencyProperty IsNetworkSettingsCombinationValidProperty = DependencyProperty.Register("IsNetworkSettingsCombinationValid", typeof(bool), typeof(UnitNetworkSettings), new PropertyMetadata(true));

		/// <summary>
		/// Dependency property for <see cref="IsStateValid"/>.
		/// </summary>
		public static readonly DependencyProperty IsStateValidProperty = DependencyProperty.Register("IsStateValid", typeof(bool), typeof(UnitNetworkSettings), new PropertyMetadata(true));

		#endregion Dependency Properties

		/// <summary>
		/// Gets or sets the command port used by the unit
		/// </summary>
		public int CommandPort
		{
			// The default is 6677 when no value is set.
			get { return (int)GetValue(CommandPortProperty); }
			set { SetValue(CommandPortProperty, value); }
		}

		/// <summary>
		/// Gets or sets the discovery port used by the unit.
		/// </summary>
		public int DiscoveryPort
		{
			// The default is 1800 when no value is set.
			get { return (int)GetValue(DiscoveryPortProperty); }
			set { SetValue(DiscoveryPortProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the gateway should be displayed
		/// </summary>
		public bool DisplayGateway
		{ 
			get { return (bool)GetValue(DisplayGatewayProperty); }
			set { SetValue(DisplayGatewayProperty, value); }
		}

		/// <summary>
		/// Gets or sets if the subnet mask should be displayed
		/// </summary>
		public bool DisplaySubnetMask
		{
			get { return (bool)GetValue(DisplaySubnetMaskProperty); }
			set { SetValue(DisplaySubnetMaskProperty, value); }
		}

		/// <summary>
		/// Gets or sets the gateway. Always use a global address (since it looks like you can't use a link-local in the unit's settings)
		/// </summary>
		public IPAddress Gateway
		{
			get { return (IPAddress)GetValue(GatewayProperty); }
			// The default is IPAddress.Any. Changing this property triggers revalidation of the
			// network combination.
			set { SetValue(GatewayProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether changing the discovery port is supported
		/// </summary>
		public bool IsChangeDiscoveryPortSupported
		{
			get { return (bool)GetValue(IsChangeDiscoveryPortSupportedProperty); }
			set { SetValue(IsChangeDiscoveryPortSupportedProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether changing the command port is supported
		/// </summary>
		public bool IsCommandPortChangeSupported
		{
			get { return (bool)GetValue(IsCommandPortChangeSupportedProperty); }
			set { SetValue(IsCommandPortChangeSupportedProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether setting the command port is supported
		/// </summary>
		public bool IsCommandPortSupported
		{
			get { return (bool)GetValue(IsCommandPortSupportedProperty); }
			set { SetValue(IsCommandPortSupportedProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether DHCP is supported.  Influences the use of DHCP check box visibility.
		/// </summary>
		public bool IsDhcpSupported
		{
			get { return (bool)GetValue(IsDhcpSupportedProperty); }
			set { SetValue(IsDhcpSupportedProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the discovery port is supported
		/// </summary>
		public bool IsDiscoveryPortSupported
		{
			get { return (bool)GetValue(IsDiscoveryPortSupportedProperty); }
			set { SetValue(IsDiscoveryPortSupportedProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether IP settings can be changed in the UI.  
		/// Influences the visibility of the <see cref="UseDhcp"/> check box and the editable or read-only state of the IP settings.
		/// </summary>
		public bool IsIpChangeSupported
		{
			get { return (bool)GetValue(IsIpChangeSupportedProperty); }
			set { SetValue(IsIpChangeSupportedProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether IP settings are supported.
		/// Influences the visibility of the <see cref="UseDhcp"/> check box.
		/// </summary>
		public bool IsIpSupported
		{
			get { return (bool)GetValue(IsIpSupportedProperty); }
			set { SetValue(IsIpSupportedProperty, value); }
		}

		/// <summary>
		/// Gets or sets the IP address of the unit
		/// </summary>
		public IPAddress LocalIp
		{
			get { return (IPAddress)GetValue(LocalIpProperty); }
			// The default is IPAddress.Any. Changing this property triggers revalidation of the
			// network combination.
			set { SetValue(LocalIpProperty, value); }
		}

		/// <summary>
		/// Gets or sets the public IP (read-only). 
		/// (Will only display if an actual IP Address is set - IPAddress.Any does not work).
		/// </summary>
		public IPAddress PublicIp
		{
			// The default is IPAddress.Any, and the bound label shows whatever value is set,
			// including that default.
			get { return (IPAddress)GetValue(PublicIpProperty); }
			set { SetValue(PublicIpProperty, value); }
		}

		/// <summary>
		/// Gets or sets the subnet mask
		/// </summary>
		public IPAddress SubnetMask
		{
			get { return (IPAddress)GetValue(SubnetMaskProperty); }
			// The default is IPAddress.Any. Changing this property triggers revalidation of the
			// network combination.
			set { SetValue(SubnetMaskProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the default login should be used
		/// </summary>
		public bool UseDefaultLogin
		{
			get { return (bool)GetValue(UseDefaultLoginProperty); }
			set { SetValue(UseDefaultLoginProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether DHCP should be enabled. If IP settings can't be modified (IsIPChangeSupported == false), the check box is deactivated.
		/// </summary>
		public bool UseDhcp
		{
			get { return (bool)GetValue(UseDhcpProperty); }
			// Changing this property triggers revalidation. When it is true the combination check
			// is skipped and the combination is treated as valid.
			set { SetValue(UseDhcpProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the reboot message should be displayed if the user changes IP settings
		/// </summary>
		public bool NeedRebootOnIpSettingsChange
		{
			get { return (bool)GetValue(NeedRebootOnIpSettingsChangeProperty); }
			set { SetValue(NeedRebootOnIpSettingsChangeProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the reboot message should be displayed if the user changes ports
		/// </summary>
		public bool NeedRebootOnCommandPortSettingsChange
		{
			get { return (bool)GetValue(NeedRebootOnCommandPortSettingsChangeProperty); }
			set { SetValue(NeedRebootOnCommandPortSettingsChangeProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether to display the hostname setting
		/// </summary>
		public bool DisplayHostName
        {
			get { return (bool)GetValue(DisplayHostNameProperty); }
			set { SetValue(DisplayHostNameProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether it is possible to change the Hostname
		/// </summary>
		public bool ChangeHostnameSupported
        {
			get { return (bool)GetValue(ChangeHostnameSupportedProperty); }
			set { SetValue(ChangeHostnameSupportedProperty, value); }
		}

		/// <summary>
		/// Gets or sets the hostname
		/// </summary>
		public string HostName
        {
			get { return (string)GetValue(HostNameProperty); }
			// The default is an empty string, which the hostname check accepts as valid. The
			// textbox writes to this property on each keystroke because it binds with
			// UpdateSourceTrigger=PropertyChanged.
			set { SetValue(HostNameProperty, value); }
		}

		/// <summary>
		/// Displays a tooltip and a red underline under the hostname field if there is a certificate mismatch warning for the current hostname
		/// </summary>
		public bool DisplayHostNameCertificateWarning
		{
			get { return (bool)GetValue(DisplayHostNameCertificateWarningProperty); }
			set { SetValue(DisplayHostNameCertificateWarningProperty, value); }
		}

		/// <summary>
		/// Indicates if the local ip is an IPv4 or IPv6
		/// </summary>
		public bool IsIPv4
		{
			get { return (bool)GetValue(IsIPv4Property); }
			// The default is false. While it stays false the address, mask and gateway combination
			// is never checked.
			set { SetValue(IsIPv4Property, value); }
		}

		/// <summary>
		/// Gets or sets the IPv6 prefix length
		/// </summary>
		public int PrefixLength
		{
			get { return (int)GetValue(PrefixLengthProperty); }
			// The default is 64. Changing this value does not trigger the combination check.
			set { SetValue(PrefixLengthProperty, value); }
		}

		/// <summary>
		/// Gets whether the hostname is valid. Used to set the input validation state.
		/// </summary>
		public bool IsHostnameValid
        {
			get { return (bool)GetValue(IsHostnameValidProperty); }
			// Only the hostname text handler assigns this, through the private setter.
			private set { SetValue(IsHostnameValidProperty, value); }
		}

		/// <summary>
		/// Gets whether the current local IP address, subnet mask and gateway combination is valid. 
		/// Used to set input validation state.  
		/// If the unit doesn't have a gateway, make sure <see cref="DisplayGateway"/> is false.
		/// </summary>
		public bool IsNetworkSettingsCombinationValid
		{
			get { return (bool)GetValue(IsNetworkSettingsCombinationValidProperty); }
			// The setter is public, but the network callback resets and recomputes this value on
			// each change of the address, mask, gateway, DHCP or IPv4 properties, so a value set
			// from outside does not last past the next change.
			set { SetValue(IsNetworkSettingsCombinationValidProperty, value); }
		}

		/// <summary>
		/// Gets whether the control is in a valid state.  False indicates invalid input.
		/// </summary>
		public bool IsStateValid
		{
			get { return (bool)GetValue(IsStateValidProperty); }
			// This is recomputed by RefreshState after hostname and network changes, so a value
			// set from outside lasts only until the next refresh.
			set { SetValue(IsStateValidProperty, value); }
		}

		/// <summary>
		/// Event listener for hostname textbox
		/// </summary>
		private void HostnameTextChanged(object sender, EventArgs e)
        {
			IsHostnameValid = string.IsNullOrEmpty(HostName) || (Uri.CheckHostName(HostName) != UriHostNameType.Unknown);
			// Must run after IsHostnameValid is updated so that IsStateValid reflects the new
			// hostname result.
			RefreshState();
		}

		/// <summary>
		/// Callback for network settings changed of <see cref="DependencyProperty"/>
		/// </summary>
		private static void OnUnitNetworkSettingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// LocalIp, SubnetMask, Gateway, UseDhcp and IsIPv4 all share this static callback, and
			// it forwards to the instance method. DisplayGateway, DisplaySubnetMask and
			// IsIpChangeSupported are registered without it, so changing them does not revalidate
			// until one of those five properties changes.
			if (d is UnitNetworkSettings unitNetworkSettings)
            {
				unitNetworkSettings.OnUnitNetworkSettingsChanged();
			}
		}

		/// <summary>
		/// Callback for network settings changed of <see cref="DependencyProperty"/>
		/// </summary>
		private void OnUnitNetworkSettingsChanged()
		{
			// Always reset to true before validating the network settings
			IsNetworkSettingsCombinationValid = true;
			// Only verify the combination prefix, IP address and gateway when using static IPv4 and when the fields are supported and are displayed in the control
			if (UseDhcp)
			{
				// With DHCP the static address fields do not apply. The flag stays at the true set
				// just above, so an invalid result left over from a static setup cannot keep the
				// control invalid.
				RefreshState();
				return;
			}

			// When the combination is not checked, the flag keeps the true from the reset, so
			// hidden or read-only fields never make the state invalid.
			if (ShouldVerifyIfNetworkSettingsCombinationIsValid())
			{
				// This result replaces the reset value and is the only place the flag can become
				// false here.
				IsNetworkSettingsCombinationValid = NetworkHelpers.IsNetworkSettingsCombinationValid(LocalIp, SubnetMask, Gateway);
			}

			// Every path through this method ends by refreshing the overall state, so IsStateValid
			// always follows the latest combination result.
			RefreshState();
		}

		/// <summary>
		/// Return true if static IPv4 is supported, if the IP fields are supported and if the fields are displayed.
		/// </summary>
		/// <returns></returns>
		private bool ShouldVerifyIfNetworkSettingsCombinationIsValid()
		{
			// The combination is only checked for static IPv4 when the address is editable and
			// both the gateway and the subnet mask are shown. The !UseDhcp term repeats the
			// caller's early return so this method holds on its own.
			return IsIPv4 && IsIpChangeSupported && DisplayGateway && DisplaySubnetMask && !UseDhcp;
		}

		private void RefreshState()
		{
			// Both flags default to true, so a newly created control reports a valid state until a
			// check fails.
			IsStateValid = IsNetworkSettingsCombinationValid && IsHostnameValid;
		}

		/// <summary>
		/// Copies the public IP address to the clipboard when double-clicked.
		/// </summary>
		private void OnUnitNetworkPublicIpDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// It can only be a label for the moment, we could bind only on textblock instead.
			Clipboard.SetText(PublicIp.ToString());
		}

		/// <summary>
		/// Creates an instance of <see cref="UnitNetworkSettings"/>.
		/// </summary>
		public UnitNetworkSettings()
		{
			// Loads the XAML, which binds the public IP label and hostname textbox to this control
			// by its element name and attaches the double-click and text-changed handlers.
			InitializeComponent();
		}
	}
}
