// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Export.IDependencyPropertyContainer (not in this tree).
using System;

namespace Lantedor.Synergis.Common.Interfaces.Export
{
    public interface IDependencyPropertyContainer
    {
        /// <summary>The value of the property of that name.</summary>
        object this[string name] { get; set; }
    
        /// <summary>The value of the property of that name.</summary>
        object GetValue(string name);

        /// <summary>Calls back when the property of that name changes.</summary>
        void RegisterPropertyChangedCallback(string name, System.Windows.PropertyChangedCallback callback);

        void UnregisterPropertyChangedCallback(string name, System.Windows.PropertyChangedCallback callback);
    }
}
