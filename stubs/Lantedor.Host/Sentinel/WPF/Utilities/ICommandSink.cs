// Stand-in for the host platform's receiver of routed commands a view forwards to its model view.
using System.Windows.Input;

namespace Lantedor.Sentinel.WPF.Utilities
{
    public interface ICommandSink
    {
        bool CanExecuteCommand(ICommand command, object parameter, out bool handled);

        void ExecuteCommand(ICommand command, object parameter, out bool handled);
    }
}
