namespace Lantedor.AccessControl.HID.Extensions.Vertx.DataModel.UI.Common
{
    using System.Windows.Controls;
    using System.Windows.Data;

    /// <summary>
    /// The unit's connectivity page (the descriptor's TypeConfigUI): the address, control port and secure mode
    /// of the VertX descriptor it is given as its data context.
    /// </summary>
    public sealed class VertXUiContainerConnectivitySettings : UserControl
    {
        public VertXUiContainerConnectivitySettings()
        {
            var panel = new StackPanel();
            foreach (var property in new[] { "StaticIPAddress", "ControlPort", "SecureMode" })
            {
                panel.Children.Add(new Label { Content = property });
                var value = new TextBlock();
                value.SetBinding(TextBlock.TextProperty, new Binding(property) { Mode = BindingMode.OneWay });
                panel.Children.Add(value);
            }
            Content = panel;
        }
    }
}
