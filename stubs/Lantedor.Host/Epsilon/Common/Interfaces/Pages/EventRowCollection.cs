// Stand-in for the host platform's list of the event rows of an event page, which tells when a row's values change.
using System;
using System.Collections.ObjectModel;
using System.Data;

namespace Lantedor.Epsilon.Common.Interfaces.Pages
{
    public class EventRowCollection : ObservableCollection<DataRow>
    {
        /// <summary>Raised when the values of rows already in the list change.</summary>
        public event EventHandler Modified;
    }
}
