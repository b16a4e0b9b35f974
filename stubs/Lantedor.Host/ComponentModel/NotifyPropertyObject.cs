// Stand-in for the host platform's INotifyPropertyChanged base.
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Lantedor.ComponentModel
{
    public abstract class NotifyPropertyObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
