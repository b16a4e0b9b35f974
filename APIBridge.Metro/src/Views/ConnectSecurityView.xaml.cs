using System.Windows;
using System.Windows.Controls;
using APIBridge.Metro.ViewModels;

namespace APIBridge.Metro.Views
{
    public partial class ConnectSecurityView : UserControl
    {
        public ConnectSecurityView()
        {
            InitializeComponent();
            DataContextChanged += (s, e) =>
            {
                if (DataContext is ConnectSecurityViewModel vm && PasswordInput.Password != vm.Password)
                    PasswordInput.Password = vm.Password ?? string.Empty;
            };
        }

        /// <summary>A PasswordBox does not bind; its text goes to the view model as it is typed.</summary>
        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is ConnectSecurityViewModel vm)
                vm.Password = PasswordInput.Password;
        }
    }
}
