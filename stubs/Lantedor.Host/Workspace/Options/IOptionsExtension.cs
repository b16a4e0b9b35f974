// Stand-in for the host workspace's options page (a named group of settings, read by name).
namespace Lantedor.Workspace.Options
{
    public interface IOptionsExtension
    {
        /// <summary>The value of the setting of that name, or null when the page has none.</summary>
        object this[string name] { get; set; }

        /// <summary>Calls back when the setting of that name changes.</summary>
        void RegisterPropertyChangedCallback(string name, System.Windows.PropertyChangedCallback callback);

        void UnregisterPropertyChangedCallback(string name, System.Windows.PropertyChangedCallback callback);
    }
}
